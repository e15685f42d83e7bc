/*
 * Short ground state before a jump. Entry plays jumpPrepare and loads JumpPrepareTime. When the
 * countdown runs out, a half-transparent jump dust particle is emitted at the feet, tinted from
 * the ground's tileset when the ground is a tilemap. A full jump impulse is then applied and the
 * state moves to Jumping.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateJumpPrepare : PlayerStateGround
    {
        private float m_time;


        public PlayerStateJumpPrepare(Player _player) : base(_player, PlayerStateName.JumpPrepare)
        {

        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("jumpPrepare", false, 0);
            m_time = m_player.Stats.JumpPrepareTime;
        }

        public override Dad.components.State CheckStateChange()
        {
            // The countdown lives in the transition check, so it advances once per call of that
            // check, not in Update.
            m_time -= Time.DeltaTime;
            if(m_time <= 0)
            {
              
                Collision groundCollision = m_player.HitBox.Collide(Vector2.UnitY, "solid");
                Color groundParticleColor = Color.White;

                if (groundCollision != null)
                {
                    Tilemap tileCollider = groundCollision.Collider.GameObject.GetComponent<Tilemap>();
                    if (tileCollider != null)
                    {
                        Microsoft.Xna.Framework.Graphics.Texture2D tex = tileCollider.SourceTexture;

                        Color[] color = new Color[1];
                        // Reads the single pixel at (48, 0) of the tileset texture as the dust
                        // colour. Ground that is not a Tilemap, or no ground one pixel below,
                        // leaves the dust white.
                        tex.GetData<Color>(0, new Microsoft.Xna.Framework.Rectangle(48, 0, 1, 1), color, 0, 1);
                        groundParticleColor = color[0];
                    }

                    
                    
                }
               
                AnimatedParticleInitInfo particleInfo = new AnimatedParticleInitInfo(0.2f, 20f, false, true);

                particleInfo.StartColor = new Color(groundParticleColor, 0.5f);
                particleInfo.Flippage = m_player.Sprite.Flippage;
                // The particle is placed half the sprite height below the centre, minus 8, and
                // shares the sprite's flip so it matches facing.
                m_player.ParticleEmitter.Emit("jump", m_player.Position + Vector2.UnitY * (m_player.Sprite.Height / 2 - 8), particleInfo);

                

                m_player.Physics.ZeroVelocityAxis(Dad.Axis2D.Y);
                m_player.Physics.ApplyImpulse(Dad.Axis2D.Y, m_player.Stats.JumpSpeedFull);
                return m_player.GetState(PlayerStateName.Jumping);
            }
            return base.CheckStateChange();
        }
    }
}
