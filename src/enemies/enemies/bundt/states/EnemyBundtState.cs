// The base of the Bundt's own states: it hurts the player on touch.
using Dad;
using DadQuest.src.events;
using DadQuest.src.player.attack;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    /// <summary>
    /// Base for the Bundt's idle and attack states: holds the typed enemy, and while one of them
    /// runs, touching the Bundt hurts the player with its contact damage (Damage[0]).
    /// </summary>
    public class EnemyBundtState : EnemyState
    {
        protected EnemyBundt m_bundt;

        public EnemyBundtState(EnemyBundt _bundt, EnemyBundtStateName _name) : base(_bundt, (int)_name)
        {
            m_bundt = _bundt;
        }

        public override void Update()
        {
            base.Update();

            Collision hit = m_bundt.HitBox.Collide("player");
            if (hit != null)
            {
                AttackInstance attack = new EnemyAttackInstance(EnemyAttackName.BundtContact, EnemyAttackType.Contact, m_bundt.HitBox,
                    m_bundt.EnemyData.Damage[0], 0f, new KnockBackAbsolute(hit.Collider.WorldPos.X > m_bundt.Position.X ? 120 : -120, -200), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attack));
            }
        }
    }
}
