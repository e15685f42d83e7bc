/*
 * Hit state for the egg warrior: plays the hit animation and uses a tenth of the fall gravity, so
 * it barely sinks while reeling.
 */
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.eggwarrior.states {
    public class EnemyEggWarriorStateHit : EnemyStateHit{
        public EnemyEggWarriorStateHit(EnemyEggWarrior _eggman) : base(_eggman){
            
        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit");
            m_enemy.Physics.Gravity = EnemyEggWarrior.MoveStats.FallGravity * .1f;
        }
    }
}
