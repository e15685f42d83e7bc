/*
 * Charge state for the bird throw. The state-change check is the shared one, and releasing the
 * throw moves the child into BirdThrow, which spawns the bird.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateBirdThrowCharge : PlayerChildStateFamiliarThrowCharge
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateBirdThrowCharge(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.BirdThrowCharge) { }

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

            // Runs after base.Throw, so the shared throw logic finishes before BirdThrow is
            // entered.
            m_child.GoToState(PlayerChildStateName.BirdThrow);
        }
    }
}
