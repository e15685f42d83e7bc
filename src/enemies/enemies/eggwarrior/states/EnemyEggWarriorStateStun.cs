/*
 * Stun state for the egg warrior: plays the hit animation and restores full fall gravity, so it
 * drops while stunned.
 */
using DadQuest.src.enemies.states;

namespace DadQuest.src.enemies.enemies.eggwarrior.states {
    public class EnemyEggWarriorStateStun : EnemyStateStun{

        public EnemyEggWarriorStateStun(EnemyEggWarrior _eggman) : base(_eggman){

        }

        public override void Enter(){
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit");
            m_enemy.Physics.Gravity = EnemyEggWarrior.MoveStats.FallGravity;
        }
    }
}
