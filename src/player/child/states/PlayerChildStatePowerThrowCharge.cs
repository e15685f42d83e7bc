/*
 * Charging state for the power throw. Enter emits the charge particle from the player's emitter,
 * and Update sets the sprite's scale to a random value between 1.0 and 1.2 each frame. Exit puts
 * the scale back to one, and Throw moves the child into PowerThrow.
 */
#region using

using Dad;
using Dad.components;
using Dad.tween;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child charging for the power throw mechanic
    /// </summary>
    public class PlayerChildStatePowerThrowCharge : PlayerChildStateThrowCharge
    {
        public PlayerChildStatePowerThrowCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.PowerThrowCharge)
        {
        }

        public override void Update()
        {
            base.Update();
            
            // Random vibration
            m_child.Sprite.Scale = Vector2.One * DadMath.RandomRange(1.0f, 1.2f);
        }

        public override void Enter()
        {
            base.Enter();
            
            m_child.Player.ParticleEmitter.Emit("childCharge", 
                m_child.Position,
                new AnimatedParticleInitInfo(1f, 18, false, true));
        }

        public override void Exit()
        {
            base.Exit();
            
            // Needed because otherwise the last random scale from Update would stay on the sprite
            // after this state ends.
            m_child.Sprite.Scale = Vector2.One;
        }

        public override void Throw()
        {
            m_child.GoToState(PlayerChildStateName.PowerThrow);
        }
    }
}
