/*
 * Grounded idle state for the player. On entry it restores the default hit box when standing is
 * possible and plays the idle animation. Each frame it flips the sprite and picks the next state
 * from input, in a fixed priority order. After input is cleared, it recomputes the look direction.
 */
using Dad.components;

namespace DadQuest.src.player.states
{
	public class PlayerStateIdle : PlayerStateGround
	{
		public PlayerStateIdle(Player _player): base(_player, PlayerStateName.Idle) {}

		public override void Enter()
		{
			base.Enter();
            // When CanStand is false, the hit box keeps its current size.
            if (m_player.CanStand)
            {
                m_player.HitBox.Reset(m_player.DefaultHitBoxSize);
            }
            m_player.Sprite.PlayAnimation("idle");
		}

		public override void Update()
		{
			base.Update();
			FlipDadSprite();
		}

		public override State CheckStateChange()
        {
            // Summoning comes first in the order, so a throw press on the ground wins over any
            // movement held in the same frame.
            if(m_player.SummoningEnabled && m_player.PlayerInput.ThrowPressed && m_player.Physics.OnGround)
            {
                return m_player.GetState(PlayerStateName.SlowSummon);
            }

            // Jump also needs room to stand.
            if(m_player.PlayerInput.JumpPressed && m_player.CanStand)
			{
				return m_player.GetState(PlayerStateName.JumpPrepare);
			}

            if(m_player.PlayerInput.UpHeld)
            {
                return m_player.GetState(PlayerStateName.LookUp);
            }

			// Right is tested before left, so holding both runs or leans right.
			if (m_player.PlayerInput.RightHeld)
			{
				if(m_player.OnRightWall)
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

			if (m_player.PlayerInput.MeleeHeld && m_player.CanMelee())
			{
				return m_player.GetState(PlayerStateName.ChildSwingDefaultCharge);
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

			// A roll with no clear stick direction goes the way the player looks; a look X of
			// exactly 0 counts as right.
			if (m_player.PlayerInput.RollPressed)
			{
                if(m_player.PlayerInput.LookDirection.X >= 0)
                {
                    return m_stateMachine.GetState((int)PlayerStateName.RollRight);
				}
                return m_stateMachine.GetState((int)PlayerStateName.RollLeft);
			}

			return base.CheckStateChange();
        }

        public override void CatchInputCleared()
        {
            base.CatchInputCleared();
            // After Clear, the look direction is refreshed right away rather than waiting for aim
            // input to change.
            m_player.PlayerInput.UpdateLookDirection();
        }
    }
}
