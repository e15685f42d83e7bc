/*
 * Defines the child's held-by-another state, which adds nothing to the base state beyond the
 * HeldOther name.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateHeldOther : PlayerChildState
    {
        public PlayerChildStateHeldOther(PlayerChild playerChild, PlayerChildStateName _stateName = PlayerChildStateName.HeldOther) : base(playerChild, _stateName)
        {
        }
    }
}
