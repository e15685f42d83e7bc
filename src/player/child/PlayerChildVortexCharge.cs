/*
 * Pooled spinning sprite shown while a vortex throw is being charged. Init binds it to the child
 * and resets its scale, and Update spins it and pins it to the child's position every frame.
 * Cancel returns it to the "PlayerChild" pool. Unlike the vortex itself, it has no collider, timer
 * or attack.
 */
#region using


using DadQuest.src.enemies;
using DadQuest.src.player.attack;

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child
{
    /// <summary>
    /// 
    /// </summary>
    public class PlayerChildVortexCharge : GameObject
    {
        #region Member Vars

        /// <summary></summary>
        private PlayerChild m_child;

        /// <summary></summary>
        private Sprite m_sprite;

        #endregion // Member Vars

        /// <summary>
        /// 
        /// </summary>
        public PlayerChildVortexCharge()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_Vortex));
            m_sprite.Color = Color.LightBlue;
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);
        }

        /// <summary>
        /// 
        /// </summary>
        private void Despawn()
        {
            PoolManager.Despawn("PlayerChild", this);
        }

        /// <summary>
        /// Cancel the attack, despawn
        /// </summary>
        public void Cancel()
        {
            Despawn();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Init(PlayerChild _child)
        {
            m_child = _child;
            m_sprite.Scale = Vector2.One;
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Rotate sprite
            m_sprite.Rotate(-DadMath.Pif * 0.075f);
            
            // m_child is only set by Init, so Init has to run after each spawn before the first
            // Update.
            Position = m_child.Position;
        }
    }
}
