/*
 * Charge state for the shank throw. The state-change check is the shared one, and releasing the
 * throw moves the child into ShankThrow, which spawns the familiar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateShankThrowCharge: PlayerChildStateFamiliarThrowCharge
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateShankThrowCharge(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.ShankThrowCharge) { }

        //*============================
        // EVENTS
        //*============================
        public override State CheckStateChange()
        {
            return base.CheckStateChange();
        }

        public override void Throw()
        {
            base.Throw();

            // Runs after base.Throw, so the shared release completes before ShankThrow is entered.
            m_child.GoToState(PlayerChildStateName.ShankThrow);
        }
    }
}
