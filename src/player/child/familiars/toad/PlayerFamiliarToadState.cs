/*
 * Base state for the toad familiar's state machine. It stores the familiar and the state name in
 * protected fields for subclasses such as the idle and spawning states.
 */
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.toad
{
    public class PlayerFamiliarToadState : State
    {
        protected PlayerFamiliarToad m_familiar;
        protected PlayerFamiliarToadStateName m_name;

        public PlayerFamiliarToad Familiar
        {
            get { return m_familiar; }
        }

        public PlayerFamiliarToadStateName Name
        {
            get { return m_name; }
        }

        public PlayerFamiliarToadState(PlayerFamiliarToad _familiar, PlayerFamiliarToadStateName _name)
        {
            m_familiar = _familiar;
            m_name = _name;
        }
    }
}
