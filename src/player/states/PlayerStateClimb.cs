// Climbing a ladder or other climbable object: free movement on it without gravity.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// On a climbable object ("ladder" layer) the dad moves in all four directions at the climb
    /// speeds with gravity off. Jumping leaps off; leaving the object drops him, and climbing
    /// down onto the floor stands him up.
    /// </summary>
    public class PlayerStateClimb : PlayerStateControlled
    {
        public PlayerStateClimb(Player _player) : base(_player, PlayerStateName.Climb) { }

        public override void Enter()
        {
            base.Enter();
            m_player.Physics.ZeroVelocity();
            m_player.Physics.Gravity = Vector2.Zero;
            m_player.Sprite.PlayAnimation("climbIdle", true);
        }

        public override void Exit()
        {
            base.Exit();
            m_player.Physics.Gravity = new Vector2(0, m_player.Stats.GravityMag);
        }

        public override void Update()
        {
            base.Update();

            float x = m_player.PlayerInput.HorizontalAxis;
            float y = m_player.PlayerInput.VerticalAxis;
            m_player.Physics.SetVelocity(new Vector2(x * m_player.Stats.ClimbSpeedX, y * m_player.Stats.ClimbSpeedY));

            // Vertical movement picks the clip before horizontal movement.
            if (y < 0)
                m_player.Sprite.PlayAnimation("climbUp");
            else if (y > 0)
                m_player.Sprite.PlayAnimation("climbDown");
            else if (x < 0)
                m_player.Sprite.PlayAnimation("climbLeft");
            else if (x > 0)
                m_player.Sprite.PlayAnimation("climbRight");
            else
                m_player.Sprite.PlayAnimation("climbIdle");
        }

        public override State CheckStateChange()
        {
            if (m_player.PlayerInput.JumpPressed && m_player.CanStand)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.JumpSpeedFull);
                return m_player.GetState(PlayerStateName.Jumping);
            }

            if (m_player.OnGround && m_player.PlayerInput.VerticalAxis > 0)
            {
                return m_player.GetState(PlayerStateName.Idle);
            }

            if (!m_player.OnLadder)
            {
                if (m_player.OnGround)
                    return m_player.GetState(PlayerStateName.Idle);
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            return base.CheckStateChange();
        }
    }
}
