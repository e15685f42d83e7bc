/*
 * Charge state for the power swing. Entry starts a tween growing the child sprite to 1.25 times
 * its size over ChildSwingMinPowerChargeTime, and Update mirrors the tween onto the child's scale.
 * Letting go of melee at any point moves to the power swing.
 */
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingPowerCharge : PlayerStateChildSwingCharge
    {

        /// <summary>
        /// Read by Update without a null check, so Enter must run before the first Update.
        /// </summary>
        private TweenInstance<Vector2> m_scaleTween;

        public PlayerStateChildSwingPowerCharge(Player _player) : base(_player, PlayerStateName.ChildSwingPowerCharge)
        {
        }

        /// <summary>
        /// The child swells while the swing charges (the Update follows this tween); the swing
        /// puts it back to its size.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            m_scaleTween = new TweenInstance<Vector2>(Vector2.One, Vector2.One * 1.25f, m_player.Stats.ChildSwingMinPowerChargeTime, Ease.QuadOut);
            Tween.StartVector2(m_scaleTween, 0);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();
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
