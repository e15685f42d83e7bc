/*
 * Base state for the bird familiar's state machine. It keeps the familiar and name in protected
 * fields so the follow and swoop states can steer the bird's physics and sprite directly.
 */
using Dad.components;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.bird
{
    public class PlayerFamiliarBirdState : State
    {
        protected PlayerFamiliarBird m_familiar;
        protected PlayerFamiliarBirdStateName m_name;

        public PlayerFamiliarBird Familiar
        {
            get { return m_familiar; }
        }

        public PlayerFamiliarBirdStateName Name
        {
            get { return m_name; }
        }

        public PlayerFamiliarBirdState(PlayerFamiliarBird _familiar, PlayerFamiliarBirdStateName _name)
        {
            m_familiar = _familiar;
            m_name = _name;
        }
    }
}
