/*
 * Builds a flying enemy from a 96-pixel animated sprite sheet, a centered 28-pixel hitbox and zero
 * gravity. It registers a single Fly state, which is both the default and the starting state.
 * Added stores the spawn position in StartPosition once the enemy enters the scene.
 */
using DadQuest.src.enemies.enemies.eggdad.states;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggdad {
    public class EnemyEggDad : Enemy{

        public Vector2 StartPosition;

        public EnemyEggDad() : base(null)
        {

            m_sprite = new Dad.components.AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_EggDad_Sheet), 96, 96, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.9f, 0.6f);

            // Reset(-14, -14, 28, 28) centers the box on the origin, which matches CenterOrigin on
            // the sprite.
            m_hitbox.Reset(-14, -14, 28, 28);

            // Add Animations
            m_sprite.AddAnimation("fly", new int[]{0, 1, 2}, 12, true);
            m_sprite.PlayAnimation("fly");

            // Setup Physics
            m_physics.Gravity = Vector2.Zero;

            // Add States
            m_stateMachine.AddState((int)EnemyEggDadStateName.Fly, DefaultState = new EnemyEggDadStateFly(this));

            m_stateMachine.GotoState((int)EnemyEggDadStateName.Fly);
        }

        public override void Added(){
            base.Added();

            StartPosition = m_position;
        }
    }
}
