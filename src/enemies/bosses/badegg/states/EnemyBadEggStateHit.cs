/*
 * Hit state for the bad egg boss: it plays the hit animation and cuts gravity to a fifth of fall
 * gravity, so the boss falls more slowly while hit; the state change check is left to the base
 * class.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.enemies.bosses.badegg.states
{
    public class EnemyBadEggStateHit : DadQuest.src.enemies.states.EnemyStateHit
    {
        public EnemyBadEggStateHit(EnemyBadEgg _eggman) : base(_eggman) { }

        public override void Enter()
        {
            base.Enter();

            m_enemy.Sprite.PlayAnimation("hit", false);
            m_enemy.Physics.Gravity = EnemyBadEgg.MoveStats.FallGravity * 0.2f;
        }

        public override Dad.components.State CheckStateChange()
        {
            return base.CheckStateChange();
        }
    }
}
