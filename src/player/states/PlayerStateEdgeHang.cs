/*
 * Holds the dad on a ledge with physics off until input or landing releases him. Enter stops all
 * motion, restores the double jump and clears terminal falling. Exit turns physics back on and
 * starts a re-grab cooldown. UpdateReGrabTimer counts that cooldown down, and CanReGrab reports
 * when it reaches zero. State checks test, in order: pressing down, jump, ground contact and a
 * release countdown.
 */
using Dad;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.player.states
{
    public class PlayerStateEdgeHang : PlayerStateControlled
    {
        /// <summary>
        /// Seconds left before another edge grab is allowed, never below zero.
        /// </summary>
        private float m_reGrabTimer;
        public float ReGrabTimer { get { return m_reGrabTimer; } }
        public bool CanReGrab { get { return m_reGrabTimer <= 0; } }
        protected float m_releaseTimer;

        public PlayerStateEdgeHang(Player _player, PlayerStateName _stateName) : base(_player, _stateName)
        {

        }

        public override void Enter()
        {
            base.Enter();

            m_player.Sprite.PlayAnimation("edgehang");
            m_player.Physics.ZeroVelocity();
            // With physics off, gravity cannot pull the dad off the ledge during the hang.
            m_player.Physics.Active = false;
            m_player.CanDoubleJump = true;
            m_player.TerminalFalling = false;
            m_releaseTimer = 0;

            Audio.PlaySound(SfxEnum.DAD_LedgeGrab, 0.5f);
        }

        public override void Exit()
        {
            base.Exit();

            m_player.Physics.Active = true;
            m_reGrabTimer = m_player.Stats.EdgeGrabDelay;
        }

        public override void Update()
        {
            base.Update();
        }

        public void UpdateReGrabTimer()
        {
            m_reGrabTimer -= Time.DeltaTime;
            if (m_reGrabTimer < 0) { m_reGrabTimer = 0; }
        }

        public override State CheckStateChange()
        {

            // Pushing down past half the axis drops off the ledge, and this wins over a jump
            // pressed on the same frame.
            if (m_player.PlayerInput.VerticalAxis > 0.5f)
            {
                return m_player.GetState(PlayerStateName.FallingSlow);
            }

            if (m_player.PlayerInput.JumpPressed)
            {
                // Y velocity is cleared first, so the climb-out height comes only from
                // WallJumpSpeedY.
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.WallJumpSpeedY);
                return m_player.GetState(PlayerStateName.Jumping);
            }

            if (m_player.OnGround)
            {
                return m_player.GetState(PlayerStateName.Idle);
            }
            else
            {
                // The countdown runs only while the timer is positive; when it reaches zero, the
                // timer is clamped and the state drops to FallingSlow.
                if (m_releaseTimer > 0)
                {
                    m_releaseTimer -= Time.DeltaTime;

                    if (m_releaseTimer <= 0)
                    {
                        m_releaseTimer = 0;
                        return m_player.GetState(PlayerStateName.FallingSlow);
                    }
                }
            }

            return base.CheckStateChange();
        }
    }
}
