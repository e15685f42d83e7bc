/*
 * Eggman death state: plays the dead animation and restores full fall gravity. Once the enemy is
 * on the ground, it sets sprite frame 23 on every update.
 */
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;

namespace DadQuest.src.enemies.enemies.eggman.states {
    public class EnemyEggmanStateDead : EnemyStateDead{

        public EnemyEggmanStateDead(EnemyEggman _eggman) : base(_eggman){
        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("dead");
            m_enemy.Physics.Gravity = EnemyEggman.MoveStats.FallGravity;
        }

        public override void Update(){
            base.Update();

            if (m_enemy.OnGround){
                m_enemy.Sprite.SetFrame(23u);
            }
        }
    }
}
