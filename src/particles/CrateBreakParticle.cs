/*
 * A pooled wooden plank piece that flies off with a random velocity, falls under default gravity
 * onto solid ground and slides to a stop. It returns to the pool when its timer runs out.
 */
using Dad.components;
using DadQuest.src.components;
using Dad;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DadQuest.src.particles
{
    public class CrateBreakParticle : DQGameObject
    {
        Dad.components.Sprite m_sprite;
        PhysicsBody m_physics;
        HitBox m_hitBox;

        Timer m_timer;

        public CrateBreakParticle() : base()
        {
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.Particle_Wood_Plank), new Rectangle());
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            // A 24 by 6 box centred on the object's position.
            m_hitBox = new HitBox(-12, -3, 24, 6);
            AddComponent(m_hitBox);

            m_physics = new PhysicsBody(m_hitBox, "solid");
            m_physics.Gravity = PhysicsBody.DefaultGravity;
            AddComponent(m_physics);

            m_timer = new Timer(2f, false, new TimeOutEvent(Kill));
            AddComponent(m_timer);
        }

        private void Kill()
        {
            PoolManager.Destroy(this);
        }

        public void Init(float _aliveTime)
        {
            // Restarts the timer with the given lifetime, so a reused particle lives the full span
            // again instead of the constructor's 2 seconds.
            m_timer.ResetTime(_aliveTime);
            m_physics.SetVelocity(new Vector2(DadMath.RandomRange(-96, 96), DadMath.RandomRange(-64, 64)));

            //Rotate
            m_sprite.Rotate(m_physics.Velocity.X);
        }

        public override void Update()
        {
            base.Update();

            //Ground friction
            if (m_physics.OnGround)
            {
                m_physics.ApplyFriction(Axis2D.X, 800f);
            }
        }
    }
}
