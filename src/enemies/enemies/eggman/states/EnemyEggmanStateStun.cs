/*
 * Stun state for the eggman: plays the hit animation and restores full fall gravity, so the
 * stunned enemy drops.
 */
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.eggman.states {
    public class EnemyEggmanStateStun : EnemyStateStun{

        public EnemyEggmanStateStun(EnemyEggman _eggman) : base(_eggman){

        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit");
            m_enemy.Physics.Gravity = EnemyEggman.MoveStats.FallGravity;
        }
    }
}
