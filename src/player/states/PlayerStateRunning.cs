/*
 * Grounded running state for the player. Entering plays a footstep sound, and each Update flips
 * the sprite, plays footsteps on set animation frames and pushes the player along the stick
 * direction. Moving opposite to the look direction uses the backwards run animation and a lower
 * speed cap. CheckStateChange tests sprint, summon, lean, fast-run, duck, idle, melee and flex in
 * that order before the ground base.
 */
using Microsoft.Xna.Framework;
using Dad.components;
using Dad;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
	public class PlayerStateRunning : PlayerStateGround
	{
		public PlayerStateRunning(Player _player): base(_player, PlayerStateName.Running) {}

        public override void Enter()
        {
            base.Enter();
			Audio.PlaySound(DadMath.Choose(SfxEnum.DAD_Footstep1, SfxEnum.DAD_Footstep2, SfxEnum.DAD_Footstep3), 0.35f);
		}

        public override State CheckStateChange()
        {
			if (m_player.PlayerInput.SprintLeftPressed || m_player.PlayerInput.SprintRightPressed)
			{
				return m_player.GetState(PlayerStateName.SprintPrepare);
			}

			if(m_player.SummoningEnabled && m_player.PlayerInput.ThrowPressed && m_player.Physics.OnGround)
            {
                return m_player.GetState(PlayerStateName.SlowSummon);
            }

			if(m_player.OnRightWall && m_player.PlayerInput.RightHeld)
            {
                return m_player.GetState(PlayerStateName.LeanRight);
            }

            if(m_player.OnLeftWall && m_player.PlayerInput.LeftHeld)
            {
				return m_player.GetState(PlayerStateName.LeanLeft);
			}

			// A roll press while running turns into a fast run in the same direction rather than a
			// roll.
			if (m_player.PlayerInput.RollRightPressed)
            {
				return m_stateMachine.GetState((int)PlayerStateName.FastRunRight);
            }

			if (m_player.PlayerInput.RollLeftPressed)
			{
				return m_stateMachine.GetState((int)PlayerStateName.FastRunLeft);
			}

			// Duck needs the vertical axis above 0.25, while idle needs the horizontal axis within
			// 0.1 of zero.
			if (m_player.PlayerInput.VerticalAxis > 0.25f)
			{
				return m_stateMachine.GetState((int)PlayerStateName.Duck);
			}

			if (System.Math.Abs(m_player.PlayerInput.HorizontalAxis) < 0.1f)
			{
				return m_stateMachine.GetState((int)PlayerStateName.Idle);
			}

			if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
			{
				return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
			}

			if (m_player.PlayerInput.FlexPressed)
			{
				return m_player.GetState(PlayerStateName.Flex);
			}

			return base.CheckStateChange();
        }

        public override void Update()
		{
			base.Update();
			FlipDadSprite();
			// A footstep plays only on the update that reaches frames 10, 14, 20 or 24, so a frame
			// shown for several updates sounds once.
			if ((m_player.Sprite.Frame == 10 && m_player.PrevAnimFrame != 10) ||
				(m_player.Sprite.Frame == 14 && m_player.PrevAnimFrame != 14) ||
				(m_player.Sprite.Frame == 20 && m_player.PrevAnimFrame != 20) ||
				(m_player.Sprite.Frame == 24 && m_player.PrevAnimFrame != 24))
            {
				Audio.PlaySound(DadMath.Choose(SfxEnum.DAD_Footstep1, SfxEnum.DAD_Footstep2, SfxEnum.DAD_Footstep3), 0.35f);
			}

			if (m_player.PlayerInput.HorizontalAxis > 0)
			{
				string forwardAnim = m_player.PlayerInput.LookDirection.X < 0 ? "runBackwards" : "run";
				m_player.Sprite.PlayAnimation(forwardAnim);
				// Running away from the look direction is capped at RunBackwardSpeed, and running
				// toward it at RunSpeed.
				float maxSpeed = m_player.PlayerInput.LookDirection.X < 0 ? m_player.Stats.RunBackwardSpeed : m_player.Stats.RunSpeed;
				m_player.Physics.ApplyForceUntil(Axis2D.Horizontal, m_player.Stats.RunAccel, maxSpeed);
			}

			if (m_player.PlayerInput.HorizontalAxis < 0)
			{
				string backwardAnim = m_player.PlayerInput.LookDirection.X > 0 ? "runBackwards" : "run";
				m_player.Sprite.PlayAnimation(backwardAnim);
				// Caps are negated for leftward motion, so the force and the speed limit share a
				// sign.
				float maxSpeed = m_player.PlayerInput.LookDirection.X > 0 ? -m_player.Stats.RunBackwardSpeed : -m_player.Stats.RunSpeed;
				m_player.Physics.ApplyForceUntil(Axis2D.Horizontal, -m_player.Stats.RunAccel, maxSpeed);
			}
		}
	}
}
