/*
 * Charging state for the default throw; it adds nothing to the base charge behaviour except that
 * Throw moves the child into the DefaultThrow state.
 */
#region using

using Dad.components;

using Microsoft.Xna.Framework;

#endregion // using

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Player child charging for the standard throw mechanic
    /// </summary>
    public class PlayerChildStateDefaultThrowCharge : PlayerChildStateThrowCharge
    {
        public PlayerChildStateDefaultThrowCharge(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.DefaultThrowCharge)
        {
        }

        public override State CheckStateChange()
        {
            return base.CheckStateChange();
        }

        public override void Throw()
        {
            m_child.GoToState(PlayerChildStateName.DefaultThrow);
        }
    }
}
