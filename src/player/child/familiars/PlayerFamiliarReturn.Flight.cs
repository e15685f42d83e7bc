// The return orb's flight: straight to the child, trailing experience sparkles, gone on arrival.
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars
{
    public partial class PlayerFamiliarReturn
    {
        /// <summary>
        /// Moves m_flySpeed pixels a second toward the child, dropping an "aura" particle from
        /// the child's emitter every m_particleFrequency seconds, and goes back to its pool once
        /// it reaches the child.
        /// </summary>
        private void FlyToChild()
        {
            Vector2 toChild = m_child.Position - Position;
            float step = m_flySpeed * Time.DeltaTime;
            if (toChild.Length() <= step)
            {
                Position = m_child.Position;
                m_child = null;
                PoolManager.Despawn("PlayerFamiliarReturn", this);
                return;
            }

            toChild.Normalize();
            Position += toChild * step;

            m_particleTimer -= Time.DeltaTime;
            if (m_particleTimer <= 0)
            {
                m_particleTimer = m_particleFrequency;
                float life = 0.3f;
                ParticleInitInfo info = new ParticleInitInfo(life);
                info.SetScaleTween(Vector2.One, Vector2.Zero, life, Ease.Linear);
                m_child.ParticleEmitter.Emit("aura", Position, info);
            }
        }
    }
}
