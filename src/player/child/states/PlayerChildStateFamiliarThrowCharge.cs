using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.map;
using Dad.Timer;
using DadQuest.src.graphics;
using DadQuest.src.player.script;

namespace DadQuest.src.player.child.states
{
    /// <summary>
    /// Charge state for the familiar throw; all charging behaviour comes unchanged from
    /// PlayerChildStateThrowCharge.
    /// </summary>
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
