using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Charge that swings with power on release, at any charge time.
    /// </summary>
    public class PlayerStateChildSwingPowerCharge : PlayerStateChildSwingCharge
    {

        private TweenInstance<Vector2> m_scaleTween;

        public PlayerStateChildSwingPowerCharge(Player _player) : base(_player, PlayerStateName.ChildSwingPowerCharge)
        {
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
            // The child sprite scale follows m_scaleTween every frame.
            m_player.Child.Sprite.Scale = m_scaleTween.Value;
        }

        public override Dad.components.State CheckStateChange()
        {
            if (!m_player.PlayerInput.MeleeHeld)
            {
                return m_player.GetState(PlayerStateName.ChildSwingPower);
            }

            return base.CheckStateChange();
        }

    }
}
