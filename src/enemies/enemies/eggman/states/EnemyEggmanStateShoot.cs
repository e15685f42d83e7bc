/*
 * Eggman attack: entering plays the shoot animation. When it ends, Shoot plays recoil and spawns
 * an egg. When recoil ends, the state resets the shoot delay and returns to Fly.
 */
using DadQuest.src.enemies.enemies.eggman;
using Microsoft.Xna.Framework;


namespace DadQuest.src.enemies.enemies.eggman.states {
    public class EnemyEggmanStateShoot : EnemyEggmanState{

        private bool m_exit;

        public EnemyEggmanStateShoot(EnemyEggman _eggman) : base(_eggman, EnemyEggmanStateName.Shoot){
        }

        public override void Enter(){
            base.Enter();
            m_eggman.Sprite.PlayAnimation("shoot", true);
            // Reset on every entry because the same state object is reused for each attack.
            m_exit = false;
        }

        public override void AnimationEnd(string _anim){
            base.AnimationEnd(_anim);

            if (_anim == "shoot"){
                Shoot();
            }
            else if (_anim == "recoil") {
                m_exit = true;
            }
        }

        public void Shoot(){
            m_eggman.Sprite.PlayAnimation("recoil", true);

            // Offset downward by half the sprite height, so the egg appears below the enemy's
            // center.
            var egg = Dad.PoolManager.Spawn<EnemyEggmanEgg>("EnemyEggmanEgg", m_eggman.Position + Vector2.UnitY * m_eggman.Sprite.Height/2);
            egg.Init(new Vector2(0, EnemyEggman.MoveStats.ShootSpeed), m_eggman.EnemyData.Damage[0]);
        }

        public override Dad.components.State CheckStateChange(){
            if (m_exit){
                m_eggman.ResetShootDelay();
                return m_eggman.GetState((int)EnemyEggmanStateName.Fly);
            }

            return base.CheckStateChange();
        }
    }
}
