/*
 * Ground state for crouching. Entry shrinks the hitbox to 24x32, or to 24x30 offset 2 down when
 * the player cannot stand, then lifts the player until it no longer overlaps solid. Holding down
 * starts a delay that ends in LookDown, which stops the camera following. Update meanwhile eases
 * the follow offset toward a target that depends on look direction and on whether LookDown has
 * happened. Exit restores the default hitbox only when standing is possible.
 */
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateCrouch : PlayerStateGround
    {
        /// <summary>
        /// Counts down from LookDownDelay; a value of zero or less means no countdown is running.
        /// </summary>
        private float m_lookDownTimer;
        /// <summary>
        /// Set by LookDown and cleared only in Enter, so the lowered camera target holds for the
        /// rest of this crouch.
        /// </summary>
        private bool m_lookingDown;

        public PlayerStateCrouch(Player _player) : base(_player, PlayerStateName.Crouch)
        {

        }

        public override void Enter()
        {
            base.Enter();

            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(-12, 0, 24, 32);
            }
            else
            {
                m_player.HitBox.Reset(-12, 2, 24, 30);
            }

            

            // Each pass lifts the player 1 pixel, so a box overlapping solid by 3 pixels takes
            // three passes. Without the loop, the resized box could start inside a solid.
            while(m_player.HitBox.Collide("solid") != null)
            {
                m_player.Position -= Vector2.UnitY;
            }

            m_player.Sprite.PlayAnimation("crouch", false, 0);
            m_lookDownTimer = 0;
            m_lookingDown = false;
            Audio.PlaySound(SfxEnum.DAD_Crouch, 0.4f);
        }

        public override void Exit()
        {
            // When the player cannot stand, the crouch hitbox is left in place as the state exits.
            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }
            
            // Undoes the CameraFollow = false set by LookDown, so the next state starts with a
            // following camera.
            m_player.CameraFollow = true;
            base.Exit();
        }

        public override void Update()
        {
            base.Update();

            FlipDadSprite();

            // A countdown starts only when none is running and down is held. Once started, it runs
            // to zero even if down is released, then calls LookDown.
            if (m_lookDownTimer > 0)
            {
                m_lookDownTimer -= Time.DeltaTime;

                if (m_lookDownTimer <= 0)
                {
                    LookDown();
                }
            }
            else if (m_player.PlayerInput.DownHeld)
            {
                m_lookDownTimer = m_player.Stats.LookDownDelay;
            }


            if (m_player.Scene.CameraControl.Target != null)
            {
                if (m_player.Scene.CameraControl.Target.FollowTarget == m_player)
                {
                    float offsetY = m_lookingDown ? m_player.Stats.LookDownDistance : m_player.Stats.CameraOffsetY;
                    // Each frame the offset closes 8 × DeltaTime of the remaining gap; at 60 fps
                    // that is about 13%. X is the look sign times CameraOffsetX. Y is
                    // CameraOffsetY until LookDown, then LookDownDistance.
                    m_player.Scene.CameraControl.Target.FollowOffset = Vector2.Lerp(m_player.Scene.CameraControl.Target.FollowOffset, new Vector2(Math.Sign(m_player.PlayerInput.LookDirection.X) * m_player.Stats.CameraOffsetX, offsetY), 8f * Time.DeltaTime);
                }
            }

        }

        public void LookDown()
        {
            // Both node events fire only on the first call after Enter, because m_lookingDown
            // stays true until the state is entered again.
            if (!m_lookingDown)
            {
                EventManager.FireEvent(new src.events.FireNodeEvent(src.events.EventType.FireNodeEvent, "CrouchLook", true));
                EventManager.FireEvent(new src.events.ListenNodeEvent(src.events.EventType.ListenNodeEvent, "CrouchLook"));
            }

            m_lookingDown = true;
            m_player.CameraFollow = false;
        }

        public override State CheckStateChange()
        {
            if (m_player.PlayerInput.RollRightPressed)
            {
                return m_stateMachine.GetState(PlayerStateName.CrouchRollRight);
            }
            else if (m_player.PlayerInput.RollLeftPressed)
            {
                return m_stateMachine.GetState(PlayerStateName.CrouchRollLeft);
            }
            else if (m_player.PlayerInput.RollPressed)
            {
                // A plain roll press picks the side from the look direction, and an X of exactly 0
                // rolls right.
                if (m_player.PlayerInput.LookDirection.X >= 0)
                {
                    return m_stateMachine.GetState(PlayerStateName.CrouchRollRight);
                }
                else
                {
                    return m_stateMachine.GetState(PlayerStateName.CrouchRollLeft);
                }
            }

            // Idle and the swing charge are reachable only when there is room to stand. Otherwise
            // only rolls, sprint and the base checks can move the player out.
            if (m_player.CanStand)
            {
                if (!m_player.PlayerInput.DownHeld)
                {
                    return m_stateMachine.GetState(PlayerStateName.Idle);
                }
            

                if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
                {
                    return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
                }
            }
            

            if (m_player.PlayerInput.SprintLeftPressed || m_player.PlayerInput.SprintRightPressed)
            {
                return m_player.GetState(PlayerStateName.SprintPrepare);
            }

            return base.CheckStateChange();
        }
    }
}
