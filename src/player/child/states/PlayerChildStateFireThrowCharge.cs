/*
 * Charging state for the fire throw. Enter emits a fire burst at the child and tints its sprite
 * orange-red, and Update jitters the sprite around its base offset by values DadMath.Choose picks
 * from -2 and 2. Exit sets the tint to white, and Throw moves the child into FireThrow.
 */
using Dad;
using Dad.components;

using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateFireThrowCharge : PlayerChildStateThrowCharge
    {
        public PlayerChildStateFireThrowCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.FireThrowCharge)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // Play particle
            m_child.ParticleEmitter.Emit("fireBurst",
                m_child.Position,
                new AnimatedParticleInitInfo(1f, 16, false, true));

            m_child.Sprite.Color = Color.OrangeRed;
        }

        public override void Exit()
        {
            base.Exit();
            
            // White is set directly, not whatever colour the sprite had before Enter.
            m_child.Sprite.Color = Color.White;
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
            m_child.GoToState(PlayerChildStateName.FireThrow);
        }        
    }
}
