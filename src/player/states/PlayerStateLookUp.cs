/*
 * Grounded state entered while up is held. After a delay it marks the player as looking up, fires
 * the LookUp node events once and stops camera follow. While the camera targets the player, it
 * eases the follow offset toward a raised position. Entering resets the timer and flag, and
 * leaving restores camera follow. Releasing up, or jumping or moving, switches state.
 */
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
	public class PlayerStateLookUp : PlayerStateGround
	{
        /// <summary>
        /// Counts down from LookUpDelay; a value of 0 or less means no countdown is running.
        /// </summary>
        private float m_lookingUpTimer = 0;
		private bool m_lookingUp = false;

		public PlayerStateLookUp(Player _player) : base(_player, PlayerStateName.Idle) { }

		public override void Enter()
		{
			base.Enter();
			if (m_player.CanStand)
			{
				m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
			}
			m_player.Sprite.PlayAnimation("idle");
			m_lookingUpTimer = 0f;
			m_lookingUp = false;
		}

		public override void Update()
		{
			base.Update();
			FlipDadSprite();
			// When the timer runs out, LookUp is called. If up is still held next frame the
			// countdown restarts and LookUp is called again after another delay. Only the first
			// call per entry fires the events.
			if(m_lookingUpTimer > 0)
            {
				m_lookingUpTimer -= Time.DeltaTime;
                if(m_lookingUpTimer <= 0)
                {
					LookUp();
				}
            }
            else if (m_player.PlayerInput.UpHeld)
            {
				m_lookingUpTimer = m_player.Stats.LookUpDelay;
			}

			if (m_player.Scene.CameraControl.Target != null && m_player.Scene.CameraControl.Target.FollowTarget == m_player)
			{
				// The offset eases toward -LookUpDistance while looking up, otherwise toward
				// CameraOffsetY, and horizontally toward the facing side times CameraOffsetX.
				float offsetY = m_lookingUp ? -m_player.Stats.LookUpDistance : m_player.Stats.CameraOffsetY;
				// A blend factor of 8 times the frame time closes about 13 percent of the gap per
				// frame at 60 frames per second.
				m_player.Scene.CameraControl.Target.FollowOffset = Vector2.Lerp(m_player.Scene.CameraControl.Target.FollowOffset, new Vector2(System.Math.Sign(m_player.PlayerInput.LookDirection.X) * m_player.Stats.CameraOffsetX, offsetY), 8 * Time.DeltaTime);
			}
		}

		public void LookUp()
        {
            if(!m_lookingUp)
            {
				// The m_lookingUp guard keeps these events from firing more than once per visit to
				// the state.
				EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, "LookUp", true));
				EventManager.FireEvent(new ListenNodeEvent(EventType.ListenNodeEvent, "LookUp"));
            }
            m_lookingUp = true;
			m_player.CameraFollow = false;
		}

        public override void Exit()
        {
            // Follow is restored before the base exit, so any other state starts with the camera
            // following.
            m_player.CameraFollow = true;
            base.Exit();
        }

        public override State CheckStateChange()
		{
			if (m_player.PlayerInput.JumpPressed && m_player.CanStand)
			{
				return m_player.GetState(PlayerStateName.JumpPrepare);
			}

			// Releasing up returns to Idle before movement is checked.
			if (!m_player.PlayerInput.UpHeld)
			{
                return m_player.GetState(PlayerStateName.Idle);
			}

			if (m_player.PlayerInput.RightHeld)
			{
				if (m_player.OnRightWall)
				{
					return m_player.GetState(PlayerStateName.LeanRight);
				}
				return m_stateMachine.GetState((int)PlayerStateName.Running);
			}

			if (m_player.PlayerInput.LeftHeld)
			{
				if (m_player.OnLeftWall)
				{
					return m_player.GetState(PlayerStateName.LeanLeft);
				}
				return m_stateMachine.GetState((int)PlayerStateName.Running);
			}

			if (m_player.PlayerInput.DownHeld)
			{
				return m_stateMachine.GetState((int)PlayerStateName.Duck);
			}

			if (m_player.PlayerInput.SprintLeftPressed || m_player.PlayerInput.SprintRightPressed)
			{
				return m_player.GetState(PlayerStateName.SprintPrepare);
			}

			if (m_player.PlayerInput.FlexPressed)
			{
				return m_player.GetState(PlayerStateName.Flex);
			}

			if (m_player.PlayerInput.RollRightPressed)
			{
				return m_stateMachine.GetState((int)PlayerStateName.RollRight);
			}

			if (m_player.PlayerInput.RollLeftPressed)
			{
				return m_stateMachine.GetState((int)PlayerStateName.RollLeft);
			}

			if (m_player.PlayerInput.RollPressed)
			{
				// A neutral roll uses the facing side, with a look X of 0 counting as right.
				if (m_player.PlayerInput.LookDirection.X >= 0)
				{
					return m_stateMachine.GetState((int)PlayerStateName.RollRight);
				}
				return m_stateMachine.GetState((int)PlayerStateName.RollLeft);
			}

			return base.CheckStateChange();
		}
	}
}
