/*
 * Charging state for the piercing throw. Enter emits the charge particle at the child's position,
 * and Update jitters the sprite around its base offset each frame by values DadMath.Choose picks
 * from -2 and 2. Throw moves the child into PiercingThrow.
 */
#region using

using Dad;
using Dad.components;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child charging for the piercing throw mechanic
    /// </summary>
    public class PlayerChildStatePiercingThrowCharge : PlayerChildStateThrowCharge
    {
        public PlayerChildStatePiercingThrowCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.PiercingThrowCharge)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // Emitted through the player's particle emitter, whereas the fire charge uses the
            // child's own emitter.
            m_child.Player.ParticleEmitter.Emit("childCharge",
                m_child.Position,
                new AnimatedParticleInitInfo(1f, 18, false, true));
        }

        public override void Update()
        {
            base.Update();

            // Random vibration
            m_child.Sprite.Offset = m_childOffset +
                new Vector2(DadMath.Choose(-2, 2), DadMath.Choose(-2, 2));
        }

        public override void Throw()
        {
            m_child.GoToState(PlayerChildStateName.PiercingThrow);
        }
        
        public override State CheckStateChange()
        {
            return base.CheckStateChange();
        }
    }
}
