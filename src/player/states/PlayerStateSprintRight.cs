/*
 * Rightward sprint that mirrors the left one. Update pushes right up to SprintMaxSpeedGround and
 * holds the player up on water. CheckStateChange turns a left press on the ground into SprintEnd,
 * and a right-wall hit into a crash bounce and HardHitFall.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateSprintRight : PlayerStateSprint
    {
        public PlayerStateSprintRight(Player _player) : base(_player, PlayerStateName.SprintRight) { }

        public override void Enter() {
            base.Enter();
        }

        public override void Update() {
            base.Update();


            m_player.Physics.ApplyForceUntil(Axis2D.X, m_player.Stats.SprintAccelGround, m_player.Stats.SprintMaxSpeedGround);
            if (m_player.OnWater)
            {
                // While on water, vertical speed is zeroed and the player is raised one unit each
                // frame.
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Position += new Vector2(0, -1);
            }

        }

        public override State CheckStateChange()
        {
            // Checked before the wall, so reversing on the ground wins over a crash in the same
            // frame.
            if (m_player.PlayerInput.LeftHeld && m_player.OnGround)
            {
                return m_player.GetState(PlayerStateName.SprintEnd);
            }
            if(m_player.OnRightWall)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                // The negated X impulse throws the player left, away from the right wall.
                m_player.Physics.ApplyImpulse(Axis2D.X, -m_player.Stats.SprintCrashBounceX);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.SprintCrashBounceY);
                return m_player.GetState(PlayerStateName.HardHitFall);
            }
            return base.CheckStateChange();
        }
    }
}
