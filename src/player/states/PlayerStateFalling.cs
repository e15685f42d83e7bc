/*
 * Shared falling behaviour for the slow and fast variants. Update turns the sprite and applies
 * left and right air movement. The transition check tries an edge grab, then a jump off nearby
 * ground, then a double jump, and clears the double jump while on water before deferring to the
 * air base. The state name is passed in so each subclass registers under its own.
 */
using Dad;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.player.states
{
    public class PlayerStateFalling : PlayerStateAir
    {
        public PlayerStateFalling(Player _player, PlayerStateName _state) : base(_player, _state) { }
        public override void Enter()
        {
            base.Enter();
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }

        public override void Update()
        {
            base.Update();
            FlipDadSprite();
            LeftAirMovement();
            RightAirMovement();
        }

        public override global::Dad.components.State CheckStateChange()
        {
            // A grab needs no upward input, room to stand and a fall speed of at least
            // MinEdgeGrabFallSpeed. The stick must also push past half toward the edge, and the
            // hang state must report CanReGrab.
            if (m_player.PlayerInput.VerticalAxis <= 0 && m_player.CanStand &&
                m_player.Physics.Velocity.Y >= m_player.Stats.MinEdgeGrabFallSpeed)
            {
                if (m_player.OnRightEdge && m_player.PlayerInput.HorizontalAxis > 0.5f)
                {
                    PlayerStateEdgeHangRight s = (PlayerStateEdgeHangRight)m_player.GetState(PlayerStateName.EdgeHangRight);
                    if (s.CanReGrab)
                    {
                        return s;
                    }
                }

                if (m_player.OnLeftEdge && m_player.PlayerInput.HorizontalAxis < -0.5f)
                {
                    PlayerStateEdgeHangLeft s = (PlayerStateEdgeHangLeft)m_player.GetState(PlayerStateName.EdgeHangLeft);
                    if (s.CanReGrab)
                    {
                        return s;
                    }
                }
            }

            // Solid 8 pixels below counts as ground. A jump pressed just before touchdown gives a
            // full jump and restores the double jump.
            if (m_player.PlayerInput.JumpPressed && m_player.HitBox.Collide(Vector2.UnitY * 8, "solid") != null)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.JumpSpeedFull);
                m_player.CanDoubleJump = true;
                return m_player.GetState(PlayerStateName.Jumping);
            }

            //Double Jump from falling
            if (m_player.PlayerInput.JumpPressed && CanDoubleJump)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.DoubleJumpSpeed);
                return m_player.StateMachine.GetState((int)PlayerStateName.DoubleJump);
            }

            // Only reached when no jump branch returned this frame.
            if (m_player.OnWater == true)
            {
                m_player.CanDoubleJump = false;
            }

            return base.CheckStateChange();
        }
    }
}
