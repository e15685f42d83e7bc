/*
 * Fly state for the egg dad. On entry it plays the looping fly animation and zeroes gravity. Each
 * update it faces the sprite by horizontal velocity, and it adds no transitions of its own.
 */
using DadQuest.src.components;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggman;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace DadQuest.src.enemies.enemies.eggdad.states {
    public class EnemyEggDadStateFly : EnemyEggDadState{
        public EnemyEggDadStateFly(EnemyEggDad _eggman) : 
            base(_eggman, EnemyEggDadStateName.Fly){

        }

        public override void Enter(){
            base.Enter();
            m_eggdad.Sprite.PlayAnimation("fly", false);
            m_eggdad.Physics.Gravity = Vector2.Zero;
        }

        public override void Update(){
            base.Update();

            /****************
             * Animation
             ***************/
            m_eggdad.Sprite.Flippage = m_eggdad.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override State CheckStateChange(){
            return base.CheckStateChange();
        }
    }
}
