/*
 * Charge state for the familiar throw; it adds no charging logic and passes the child and name
 * straight to PlayerChildStateThrowCharge.
 */
using Microsoft.Xna.Framework;
using Dad;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateFamiliarThrowCharge : PlayerChildStateThrowCharge
    {
        #region Variables
        private float m_particleTimer;
        #endregion

        #region Initialization
        public PlayerChildStateFamiliarThrowCharge(PlayerChild _playerChild, PlayerChildStateName _name)
            : base(_playerChild,_name)
        {
            
        }
        #endregion
    }
}
