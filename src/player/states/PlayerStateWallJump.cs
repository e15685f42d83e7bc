/*
 * Runs a wall jump as an airborne state for a fixed time. Horizontal input adds force only in the
 * current direction of travel. When WallJumpTime runs out the player switches to FallingSlow,
 * which overrides the PlayerStateAir checks.
 */
using Dad.components;

namespace DadQuest.src.player.states
{
    public class PlayerStateWallJump : PlayerStateAir
    {
        protected float m_timer;
        public PlayerStateWallJump(Player _player, PlayerStateName _stateName) : base(_player, _stateName)
        {
        }

        public override void Enter()
        {
            base.Enter();            
            m_player.Sprite.PlayAnimation("wallJump", false);
            m_timer = m_player.Stats.WallJumpTime;
            
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
        }

        public override void Update()
        {
            base.Update();

            // The helper is chosen by velocity, so input only adds force along the current travel.
            // For example, with Velocity.X of -3, left input pushes and right input does nothing.
            // A Velocity.X of 0 takes the right branch.
            if (m_player.Physics.Velocity.X < 0)
            {                
                LeftAirMovement();
            }
            else
            {                
                RightAirMovement();
            }
        }

        public override State CheckStateChange()
        {
            m_timer -= Dad.Time.DeltaTime;
            if (m_timer <= 0)
            {
                // The timer is clamped to zero on expiry so it is not left negative.
                m_timer = 0;
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            return base.CheckStateChange();
        }
    }
}
