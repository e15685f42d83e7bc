/*
 * Handles the player while airborne. Each frame CheckStateChange picks the next state by checking,
 * in order, melee charging, grabbing a ladder, landing, and fast fall, then falls back to the
 * shared checks in PlayerStateControlled. Update runs the shared controlled logic, restores the
 * standing hitbox once there is room, and applies air friction. Subclasses such as
 * PlayerStateWallJump use the protected movement helpers and badge checks.
 */
using System;
using DadQuest.src.inventory;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateAir : PlayerStateControlled
    {
        public PlayerStateAir(Player _player, PlayerStateName _name) : base(_player, _name) { }        

        public override Dad.components.State CheckStateChange()
        {
            // The first matching check wins, so melee charge takes priority over landing or
            // ladders in the same frame.
            if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
            {
                return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
            }

            // The ladder and landing checks require Velocity.Y >= 0, so they are skipped while the
            // player is still rising.
            if (m_player.PlayerInput.UpHeld && m_player.OnLadder && m_player.Physics.Velocity.Y >= 0)
            {
                return m_player.GetState(PlayerStateName.Climbing);
            }

            if (m_player.OnGround && m_player.Physics.Velocity.Y >= 0)
            {
                Audio.PlaySound(SfxEnum.DAD_Land, 0.3f);

                // The landing state is chosen from the stick. For example, a VerticalAxis of 0.3
                // gives Crouch, and a HorizontalAxis of -0.6 with a small vertical value gives
                // Running.
                if (m_player.PlayerInput.VerticalAxis > 0.25f)
                {
                    return m_player.StateMachine.GetState((int)PlayerStateName.Crouch);
                }
                else if (Math.Abs(m_player.PlayerInput.HorizontalAxis) > 0.5f)
                {
                    return m_player.StateMachine.GetState((int)PlayerStateName.Running);
                }
                else
                {
                    return m_player.StateMachine.GetState((int)PlayerStateName.Idle);
                }
            }

            if (m_player.PlayerInput.DownPressed && CanFastFall)
            {                
                return m_player.GetState(PlayerStateName.FallingFast);
            }

            return base.CheckStateChange();
        }

        public override void Update()
        {
            // This runs before the hitbox and friction steps so aiming, throwing and the camera
            // are handled every airborne frame.
            base.Update();

            //Return to normal height when the HitBox has been changed
            if (m_player.HitBox.Height != m_player.DefaultHitBoxSize.Height && m_player.CanStand)
            {
                // A roll can leave the smaller hitbox in place when there was no room to stand,
                // and this restores it once CanStand allows.
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }

            m_player.Physics.ApplyFriction(Dad.Axis2D.X, m_player.Stats.AirFriction);
        }

        /// <summary>
        /// Apply force to the left of the player
        /// </summary>
        protected void LeftAirMovement()
        {
            if (m_player.PlayerInput.HorizontalAxis < 0)
            {                
                // This passes the negated acceleration and speed limit, so it mirrors
                // RightAirMovement. It does nothing unless the stick points left.
                m_player.Physics.ApplyForceUntil(Dad.Axis2D.X, -m_player.Stats.AirAccelX, -m_player.Stats.AirSpeedX, 0.0001f);
            }
        }

        /// <summary>
        /// Apply force to the right of the player
        /// </summary>
        protected void RightAirMovement()
        {
            if (m_player.PlayerInput.HorizontalAxis > 0)
            {                
                m_player.Physics.ApplyForceUntil(Dad.Axis2D.X, m_player.Stats.AirAccelX, m_player.Stats.AirSpeedX, 0.0001f);
            }
        }

        protected bool CanDoubleJump
        {
            get
            {
                // HasBadge must return a non-null result, and the player's own CanDoubleJump flag
                // must also be set.
                return m_player.CanDoubleJump && Inventory.HasBadge(BadgeEnum.Badge_Starter) != null;
            }
        }
        protected bool CanFastFall
        {
            get
            {
                return Inventory.HasBadge(BadgeEnum.Badge_Intermediate) != null;
            }
        }
    }
}
