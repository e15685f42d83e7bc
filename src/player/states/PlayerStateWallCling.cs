/*
 * Holds the player on a wall. Downward motion is slowed by wall friction. Flex, a double jump off
 * the wall, or landing end the cling, and the shared controlled checks run otherwise.
 */
namespace DadQuest.src.player.states
{
    public class PlayerStateWallCling : PlayerStateControlled
    {
        public PlayerStateWallCling(Player _player, PlayerStateName _stateName) : base(_player, _stateName) { }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("wallcling", true);
        }

        public override void Update()
        {
            base.Update();
            // Friction applies only while Velocity.Y is positive, so upward motion keeps its
            // speed.
            if (m_player.Physics.Velocity.Y > 0)
            {
                m_player.Physics.ApplyFriction(Dad.Axis2D.Y, m_player.Stats.WallClingFriction);
            }        
            
        }

        public override Dad.components.State CheckStateChange()
        {
            if (m_player.PlayerInput.FlexPressed)
            {
                return m_player.GetState(PlayerStateName.Flex);
            }

            if (m_player.PlayerInput.JumpPressed && m_player.CanDoubleJump )
            {
                // The jump velocity is set here, before the state switch, so DoubleJump begins
                // already moving up at DoubleJumpSpeed.
                m_player.Physics.ZeroVelocityAxis(Dad.Axis2D.Y);
                m_player.Physics.ApplyImpulse(Dad.Axis2D.Y, m_player.Stats.DoubleJumpSpeed);
                return m_player.StateMachine.GetState((int)PlayerStateName.DoubleJump);
            }

            // Landing while still clinging sends the player straight to Idle.
            if (m_player.OnGround)
            {
                return m_player.GetState(PlayerStateName.Idle);
            }

            return base.CheckStateChange();
        }
    }
}
