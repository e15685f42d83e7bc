/*
 * Base for egg-warrior states: adds vertical friction every update and fires a contact attack on
 * each frame the hitbox overlaps the player. Fly and Shoot inherit this. Hit, Stun and Dead derive
 * from the generic enemy states and do not.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggman;
using DadQuest.src.player.attack;
using DadQuest.src.events;


namespace DadQuest.src.enemies.enemies.eggwarrior {
    public class EnemyEggWarriorState : EnemyState {

        protected EnemyEggWarrior m_eggman;
        protected EnemyEggWarriorStateName m_name;
        public EnemyEggWarriorStateName Name => m_name;

        public EnemyEggWarriorState(EnemyEggWarrior _eggman, EnemyEggWarriorStateName _name) : base(_eggman, (int)_name){
            m_eggman = _eggman;
            m_name = _name;
        }

        public override void Update(){
            base.Update();

            m_eggman.Physics.ApplyFriction(Axis2D.Y, 300f);

            if (m_eggman.HitBox.Collide("player") != null){
                // Horizontal knockback equals the warrior's X velocity: moving at -150 pushes the
                // player left by 150, and a still warrior pushes only upward.
                var attackNew = new EnemyAttackInstance(EnemyAttackName.EggWarriorContact, EnemyAttackType.Contact, m_eggman.HitBox, m_enemy.EnemyData.Damage[0], 0,
                                new KnockBackAbsolute(m_eggman.Physics.Velocity.X, -120), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attackNew));
            }
        }
    }

}
