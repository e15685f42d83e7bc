/*
 * Death state for the egg warrior: it falls under full gravity with the looping deadair animation,
 * then switches to deadground the first time it is on the ground.
 */
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;

namespace DadQuest.src.enemies.enemies.eggwarrior.states {
    public class EnemyEggWarriorStateDead : EnemyStateDead{

        private bool hitGround;

        public EnemyEggWarriorStateDead(EnemyEggWarrior _eggman) : base(_eggman){

        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("deadair");
            m_enemy.Physics.Gravity = EnemyEggWarrior.MoveStats.FallGravity;
        }

        public override void Update(){
            base.Update();

            // The flag keeps deadground from restarting on every grounded frame.
            if (!hitGround && m_enemy.OnGround){
                m_enemy.Sprite.PlayAnimation("deadground");
                hitGround = true;
            }
        }
    }
}
