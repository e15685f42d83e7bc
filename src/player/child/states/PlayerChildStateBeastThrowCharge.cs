/*
 * Charge state for the beast throw: after the shared release logic, it moves the child into
 * BeastThrow, where the familiar is spawned.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateBeastThrowCharge : PlayerChildStateFamiliarThrowCharge
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateBeastThrowCharge(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.BeastThrowCharge) { }


        public override void Throw()
        {
            base.Throw();

            // Runs after base.Throw, so the shared release completes before the state change.
            m_child.GoToState(PlayerChildStateName.BeastThrow);
        }
    }
}
