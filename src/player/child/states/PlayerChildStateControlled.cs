/*
 * Child state with no behaviour of its own; the constructor passes the child and state name to
 * PlayerChildState unchanged.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateControlled : PlayerChildState
    {
        #region Initialization
        public PlayerChildStateControlled(PlayerChild _child, PlayerChildStateName _stateName) : base(_child, _stateName)
        {

        }
        #endregion
    }
}
