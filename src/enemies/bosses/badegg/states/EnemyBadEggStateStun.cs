/*
 * Stun state for the bad egg boss: it reuses the hit animation but keeps full fall gravity, unlike
 * the hit state's reduced gravity.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.enemies.bosses.badegg.states
{
    public class EnemyBadEggStateStun : DadQuest.src.enemies.states.EnemyStateStun
    {
        public EnemyBadEggStateStun(EnemyBadEgg _eggman) : base(_eggman) { }

        public override void Enter()
        {
            base.Enter();

            m_enemy.Sprite.PlayAnimation("hit", false);
            m_enemy.Physics.Gravity = EnemyBadEgg.MoveStats.FallGravity;
        }
    }
}
