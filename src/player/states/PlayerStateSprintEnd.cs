/*
 * Slide-to-stop after a sprint. It applies sprint friction and counts SprintEndTime down in
 * CheckStateChange. While more than SprintEndCrashTime remains, touching a wall counts as a crash:
 * Y velocity is zeroed, the player bounces away from the wall and HardHitFall starts. Otherwise
 * Idle follows when the time runs out.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateSprintEnd : PlayerStateControlled
    {
        float m_stopTimer;

        public PlayerStateSprintEnd(Player _player) : base(_player,PlayerStateName.SprintEnd) { }

        public override void Enter() {
            base.Enter();
            m_stopTimer = m_player.Stats.SprintEndTime;
            m_player.Sprite.PlayAnimation("sprintEndSlide",false);
        }

        public override void Update() {
            base.Update();

            
            if( m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.SprintGroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.SprintAirFriction);
        }
        public override State CheckStateChange() {

            // Wall checks run before the decrement. Example: SprintEndTime 0.5 and
            // SprintEndCrashTime 0.3 allow a crash only during the first 0.2 of the slide.
            if(m_stopTimer > m_player.Stats.SprintEndCrashTime && m_player.OnLeftWall)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                // A left wall bounces the player right with a positive X impulse; the right-wall
                // case negates it.
                m_player.Physics.ApplyImpulse(Axis2D.X, m_player.Stats.SprintCrashBounceX);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.SprintCrashBounceY);
                return m_player.GetState(PlayerStateName.HardHitFall);
            }
            if (m_stopTimer > m_player.Stats.SprintEndCrashTime && m_player.OnRightWall)
            {
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.X, -m_player.Stats.SprintCrashBounceX);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.SprintCrashBounceY);
                return m_player.GetState(PlayerStateName.HardHitFall);
            }
            // Reached only when no crash happened this frame.
            m_stopTimer -= Time.DeltaTime;
            if(m_stopTimer<=0)
            {
                
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
}
