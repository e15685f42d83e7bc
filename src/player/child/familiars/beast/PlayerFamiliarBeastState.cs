/*
 * Base state for the beast familiar's state machine. It holds the familiar it drives and the name
 * value that identifies the state, and subclasses pass both to this constructor.
 */
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.beast
{
    public class PlayerFamiliarBeastState : State
    {
        private PlayerFamiliarBeast m_familiar;
        private PlayerFamiliarBeastStateName m_name;

        public PlayerFamiliarBeast Familiar
        {
            get { return m_familiar; }
        }

        public PlayerFamiliarBeastStateName Name
        {
            get { return m_name; }
        }

        public PlayerFamiliarBeastState(PlayerFamiliarBeast _familiar, PlayerFamiliarBeastStateName _name)
        {
            m_familiar = _familiar;
            m_name = _name;
        }
    }
}
