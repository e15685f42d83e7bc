/*
 * Brief hit-stun. On entry it grants invincibility, lets the player bounce on X at half strength,
 * plays the hurt sound and shows fallIdle. CheckStateChange counts down HitTime and then moves to
 * Idle or FallingSlow. Exit clears the bounce and the tint.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateSoftHit : PlayerState
    {
        float m_hitTimer;

        /// <summary>
        /// Public and read on every Enter, so a change applies to the next hit.
        /// </summary>
        public float HitTime = 0.3f;

        public PlayerStateSoftHit(Player _player) : base(_player,PlayerStateName.SoftHit) { }

        public override void Enter() {
            base.Enter();
            m_hitTimer = HitTime;
            m_player.Sprite.PlayAnimation("fallIdle", false);
            // Only the X component bounces; Exit sets it back to zero.
            m_player.Physics.BounceFactor = new Vector2(0.5f,0);
            m_player.SetInvincible();
            Audio.PlaySound(SfxEnum.DAD_HurtM);
        }

        public override void Exit()
        {
            base.Exit();
            m_player.Sprite.Color = Color.White;
            m_player.Physics.BounceFactor = Vector2.Zero;
        }

        public override State CheckStateChange()
        {
            // With HitTime at zero or below the countdown never runs, so leaving depends on the
            // base class.
            if(m_hitTimer>0)
            {
                m_hitTimer -= Time.DeltaTime;
                if (m_hitTimer <= 0)
                {
                    // Clamped to zero so the guard above stays false afterwards.
                    m_hitTimer = 0;
                    if (m_player.OnGround)
                        return m_player.GetState(PlayerStateName.Idle);
                    else
                        return m_player.GetState(PlayerStateName.FallingSlow);
                }
            }
            return base.CheckStateChange();
        }
    }
}
