/*
 * Hit state for the eggman: plays the hit animation and applies a fifth of the fall gravity, so
 * the enemy sinks slowly while reeling.
 */
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.eggman.states {
    public class EnemyEggmanStateHit : EnemyStateHit{
        public EnemyEggmanStateHit(EnemyEggman _eggman) : base(_eggman){
            
        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit");
            m_enemy.Physics.Gravity = EnemyEggman.MoveStats.FallGravity * .2f;
        }
    }
}
