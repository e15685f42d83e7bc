/*
 * Charging state for the stun grenade. Enter turns the sprite yellow, emits the charge particle
 * and arms a 0.25-second countdown, and Exit sets the colour back to white. When the countdown
 * runs out, Update emits one electric particle and shifts the sprite offset once. The countdown is
 * not re-armed, so this happens a single time per charge. Throw moves the child into
 * StunGrenadeThrow.
 */
#region using

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child charging for the stun grenade mechanic
    /// </summary>
    public class PlayerChildStateStunCharge : PlayerChildStateThrowCharge
    {
        /// <summary>
        /// Seconds until the electric burst; a positive value means it is still pending, while zero
        /// or below means it has already fired.
        /// </summary>
        private float m_emitTime;

        public PlayerChildStateStunCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.StunGrenadeCharge)
        {
        }

        public override void Update()
        {
            base.Update();
            
            // Random vibration
            if (m_emitTime > 0)
            {
                m_emitTime -= Time.DeltaTime;
                if (m_emitTime <= 0)
                {
                    AnimatedParticleInitInfo info = new AnimatedParticleInitInfo(1f, 16, false, true);
                    m_child.ParticleEmitter.Emit("electric", m_child.Position, info);

                    // Set corrective offset
                    m_child.Sprite.Offset = m_childOffset +
                        new Vector2(DadMath.Choose(-2, 2), DadMath.Choose(-2, 2));
                }
            }
        }

        public override void Enter()
        {
            base.Enter();
            
            m_child.Sprite.Color = Color.Yellow;
            m_child.Player.ParticleEmitter.Emit("childCharge",
                m_child.Position,
                new AnimatedParticleInitInfo(1f, 18, false, true));

            // Re-armed on every entry, so each charge gets its own single burst.
            m_emitTime = 0.25f;
        }

        public override void Exit()
        {
            base.Exit();
            
            m_child.Sprite.Color = Color.White;
        }

        public override void Throw()
        {
            m_child.GoToState(PlayerChildStateName.StunGrenadeThrow);
        }
    }
}
