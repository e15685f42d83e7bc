/*
 * Charge state for the default swing. Entry plays childSwingCharge, and the swing down is reached
 * only once the charge timer meets ChildSwingMinChargeTime and melee is no longer held.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.states
{
    public class PlayerStateChildSwingDefaultCharge : PlayerStateChildSwingCharge
    {
        public PlayerStateChildSwingDefaultCharge(Player _player) : base(_player, PlayerStateName.ChildSwingDefaultCharge)
        {
        }



        

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("childSwingCharge", true);
        }

        public override Dad.components.State CheckStateChange()
        {
            // Both conditions must hold. Letting go before the minimum time does nothing here and
            // falls through to the base check.
            if (m_chargeTimer >= m_player.Stats.ChildSwingMinChargeTime && ! m_player.PlayerInput.MeleeHeld)
            {
                return m_player.GetState(PlayerStateName.ChildSwingDown);
            }

            return base.CheckStateChange();
        }
    }
}
