using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.components
{
    /// <summary>
    /// Watches one water collider and plays a splash sound and particles when a physics body is
    /// about to leave the water.
    /// </summary>
    public class WaterListener : DQComponent
    {
        private Collider m_collider;
        private ParticleEmitter m_particleEmitter;
        private string m_particleName;

        public WaterListener(Collider collider, ParticleEmitter particles, string particleName)
        {
            m_collider = collider;
            m_particleEmitter = particles;
            m_particleName = particleName;
        }

        public override void Update()
        {
            base.Update();

            // Ok, this is dumb, but it works. To collide with water, we stop listening for the collision, and then just
            // check the next frame's position. If the position in the next frame would NOT hit water, then we're theoretically
            // on the edge of the water. THAT'S when we want to trigger a splash. Start the particles. 
            Vector2 currentOffset = m_collider.Offset;
            List<Component> physicsBodies = GameObject.Scene.FindAllComponents(typeof(PhysicsBody));
            for (int i = 0; i < physicsBodies.Count; i++)
            {
                PhysicsBody pb = (PhysicsBody)physicsBodies[i];
                if (m_collider.CheckCollide(pb.Collider) != null)
                {
                    // Shifts the water against the body's velocity for one step instead of moving the
                    // body; the offset is restored afterwards.
                    m_collider.Offset -= pb.Velocity * Time.DeltaTime;
                    if (m_collider.CheckCollide(pb.Collider) == null)
                    {
                        // The new frame would not hit water.
                        HitWater(pb, pb.Velocity);
                    }
                    m_collider.Offset = currentOffset;
                }
            }
        }

        private void HitWater(PhysicsBody physics, Vector2 velocity)
        {
            // Splashes off screen are skipped entirely, sound and particles alike.
            if (physics.GameObject.OnScreen())
            {
                // Start playing the particles
                float volume = MathHelper.Clamp(velocity.LengthSquared() / 48000.0f, 0.0f, 1.0f) * 0.15f;
                Audio.PlaySound(SfxEnum.MISC_Splash, volume, 0.0f, 0, DadMath.RandomRange(0.5f, 1.5f));

                if (m_particleEmitter != null)
                {
                    int startNumber = DadMath.RandomRange(1, 3);
                    for (int i = 0; i < startNumber; i++)
                    {
                        ParticleInitInfo pInfo = new ParticleInitInfo(0.75f);
                        // Particle size grows with volume; at the 0.15 cap the multiplier is 0.9.
                        pInfo.StartScale = Vector2.One * DadMath.RandomRange(0.3f, 0.6f) * (volume * 6.0f);
                        // Particles burst upward with random sideways spread and fall back under a
                        // downward acceleration of 1600.
                        pInfo.SetPhysics(new Vector2(DadMath.RandomRange(-300, 300), DadMath.RandomRange(-600, -300)),
                                        new Vector2(0, 1600.0f), 0.0f, 0.0f);
                        pInfo.StartColor = new Color(49, 129, 201);

                        m_particleEmitter.Emit(m_particleName, physics.GameObject.Position, pInfo);
                    }
                }
            }
        }
    }
}
