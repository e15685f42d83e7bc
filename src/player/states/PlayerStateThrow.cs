// The dad's throwing pose, held for the throw animation after he lets the child go.
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Plays the throw pose for the aim (up, down, forward, or crouched when thrown from a
    /// crouch) and then hands control back: crouch, idle or falling.
    /// </summary>
    public class PlayerStateThrow : PlayerStateControlled
    {
        bool m_fromCrouch;
        bool m_thrown;

        public PlayerStateThrow(Player _player) : base(_player, PlayerStateName.Throw) { }

        public override void Enter()
        {
            base.Enter();
            m_thrown = false;
            m_fromCrouch = m_player.StateMachine.PreviousState is PlayerStateCrouch;

            FlipDadSprite();

            // Aims steeper than 45 degrees count as up or down throws.
            float aimY = m_player.PlayerInput.LookDirection.Y;
            string anim = "throwForward";
            if (m_fromCrouch)
                anim = "throwCrouch";
            else if (aimY < -0.7f)
                anim = "throwUp";
            else if (aimY > 0.7f)
                anim = "throwDown";
            m_player.Sprite.PlayAnimation(anim, true);
        }

        public override void Update()
        {
            base.Update();

            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim.StartsWith("throw"))
            {
                m_thrown = true;
            }
        }

        public override State CheckStateChange()
        {
            if (m_thrown)
            {
                if (m_fromCrouch && (m_player.PlayerInput.DownHeld || !m_player.CanStand))
                    return m_player.GetState(PlayerStateName.Crouch);
                if (m_player.OnGround)
                    return m_player.GetState(PlayerStateName.Idle);
                return m_player.GetState(PlayerStateName.FallingSlow);
            }
            return base.CheckStateChange();
        }
    }
}
