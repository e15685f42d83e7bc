/*
 * Base for the bad egg boss's own states: it keeps the boss and a typed state name, passing that
 * name to EnemyState as an int. Each update applies horizontal friction of 300, and in any state
 * but Dead it fires a contact attack when the boss's hit box touches the player.
 */
using Dad;
using Dad.components;
using DadQuest.src.player.attack;

namespace DadQuest.src.enemies.bosses.badegg
{
    public class EnemyBadEggState : EnemyState
    {
        protected EnemyBadEgg m_eggman;
        protected EnemyBadEggStateName m_name;
        public EnemyBadEggStateName Name { get { return m_name; } }

        public EnemyBadEggState(EnemyBadEgg _eggman, EnemyBadEggStateName _name) : base(_eggman, (int)_name)
        {
            m_eggman = _eggman;
            m_name = _name;
        }

        public override void Update()
        {
            base.Update();

            m_eggman.Physics.ApplyFriction(Axis2D.X, 300);

            if (StateName != (int)EnemyBadEggStateName.Dead)
            {
                if (m_eggman.HitBox.Collide("player") != null)
                {
                    // Damage is the first entry of the enemy data's damage list. Knockback is the
                    // boss's current velocity times 1.5, so a faster boss throws the player harder
                    // and a still one barely moves them.
                    AttackInstance atkInst = new EnemyAttackInstance(
                    EnemyAttackName.BadEggContat, EnemyAttackType.Contact,
                    m_eggman.HitBox, m_enemy.EnemyData.Damage[0], 0.0f, 
                    new KnockBackAbsolute(m_eggman.Physics.Velocity * 1.5f));

                    EventManager.FireEvent<DadQuest.src.events.AttackEvent>(
                        new src.events.AttackEvent(src.events.EventType.EnemyAttack, atkInst));
                }
            }
        }
    }
}
