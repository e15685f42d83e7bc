/*
 * Rising part of a jump. Entry plays jumpStart, then jumpIdle when it ends, picks the ledge jump
 * sound when coming from an edge hang, and loads the short-hop timer. Update steers in the air
 * and, on the frame the timer expires with jump released, scales the vertical velocity by
 * ShortHopFactor to cut the jump short. The transition check offers a swing charge, flex or double
 * jump, then slow falling once vertical speed is no longer upward.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using DadQuest.Data;


namespace DadQuest.src.player.states
{
    public class PlayerStateJumping : PlayerStateAir
    {
        /// <summary>
        /// Counts down from ShortHopTime; the cut is decided only once, on the frame it crosses
        /// zero.
        /// </summary>
        private float m_shortHopTimer = 0f;

        public PlayerStateJumping(Player _player) : base(_player, PlayerStateName.Jumping)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("jumpStart", false, 0);
            m_shortHopTimer = m_player.Stats.ShortHopTime;
            if(m_player.StateMachine.PreviousState is PlayerStateEdgeHang)
            {
                Audio.PlaySound(SfxEnum.DAD_JumpLedge, 0.25f);
            }
            else
            {
                Audio.PlaySound(SfxEnum.DAD_Jump, 0.25f);
            }
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "jumpStart")
            {
                m_player.Sprite.PlayAnimation("jumpIdle", false, 0);
            }
        }

        public override void Update()
        {
            base.Update();

            FlipDadSprite();

            LeftAirMovement();

            RightAirMovement();

            if (m_shortHopTimer > 0)
            {
                m_shortHopTimer -= Time.DeltaTime;

                if (m_shortHopTimer <= 0)
                {
                    if (!m_player.PlayerInput.JumpDown)
                    {
                        // Upward speed is negative, so with a factor of 0.5, rising at -400
                        // becomes -200. Holding jump past the timer keeps the full height.
                        m_player.Physics.SetVelocityAxis(Dad.Axis2D.Y, m_player.Physics.Velocity.Y * m_player.Stats.ShortHopFactor );
                    }
                }
            }

        }


        public override State CheckStateChange()
        {
            if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
            {
                return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
            }

            if (m_player.PlayerInput.FlexPressed)
            {
                return m_player.GetState(PlayerStateName.Flex);
            }

            if (m_player.PlayerInput.JumpPressed && CanDoubleJump)
            {
                m_player.Physics.ZeroVelocityAxis(Dad.Axis2D.Y);
                m_player.Physics.ApplyImpulse(Dad.Axis2D.Y, m_player.Stats.DoubleJumpSpeed);
                return m_player.StateMachine.GetState(PlayerStateName.DoubleJump);
            }

            // Positive Y is downward, so a velocity of exactly zero at the apex already counts as
            // falling.
            if (m_player.Physics.Velocity.Y >= 0 )
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            return base.CheckStateChange();
        }



    }
}
