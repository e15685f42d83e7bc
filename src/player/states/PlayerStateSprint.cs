/*
 * Plays the sprint and leaves a fading echo particle of the current frame each update. Pressing
 * jump on the ground during a sprint gives an upward impulse but stays in this state. A short-hop
 * timer shrinks that rise if jump is released early.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateSprint : PlayerStateControlled
    {
        private float m_shortHopTimer;

        public PlayerStateSprint(Player _player, PlayerStateName _state) : base(_player, _state) { }
        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("sprint", true);
            // The timer is armed on entry as well as on each jump, so the first jump of a sprint
            // uses the full window.
            m_shortHopTimer = m_player.Stats.ShortHopTime;
        }

        public override void Update()
        {
            base.Update();
            
            // The echo copies the sprite's flip and current frame, tinted white with alpha 100, so
            // it matches the pose.
            AnimatedParticleInitInfo i = new AnimatedParticleInitInfo(0.4f, 0);
            i.Flippage = m_player.Sprite.Flippage ;
            i.StartColor = new Color(Color.White, 100);
            AnimatedParticle sprintEcho = (AnimatedParticle)
                m_player.ParticleEmitter.Emit("sprint", m_player.Position,i);
            sprintEcho.SetFrame((int)m_player.Sprite.Frame);

            if (m_player.OnGround && m_player.PlayerInput.JumpPressed)
            {               
                // Vertical velocity is zeroed before the impulse, so every sprint jump starts with
                // the same upward speed.
                m_player.Physics.ZeroVelocityAxis(Axis2D.Y);
                m_player.Physics.ApplyImpulse(Axis2D.Y, m_player.Stats.SprintJumpSpeed);
                m_shortHopTimer = m_player.Stats.ShortHopTime;
            }

            // A negative Velocity.Y means rising. The timer counts down only while rising in the
            // air.
            if(!m_player.OnGround && m_player.Physics.Velocity.Y < 0 && m_shortHopTimer > 0)
            {
                m_shortHopTimer -= Time.DeltaTime;

                // The velocity is scaled once, because the timer then stays at or below zero. For
                // example, with a factor of 0.5 a rise of -10 becomes -5.
                if(m_shortHopTimer <= 0 && m_player.PlayerInput.JumpDown == false)
                {
                    //Cut the rise short when jump is no longer held
                    m_player.Physics.SetVelocityAxis(
                        Axis2D.Y, 
                        m_player.Physics.Velocity.Y * m_player.Stats.SprintShortHopFactor);
                }
            }
        }
    }
}
