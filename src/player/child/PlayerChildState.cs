/*
 * Serves as the base for the child's states, holding the child, the state's name and the child's
 * state machine for subclasses to use.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.player.child
{
    public class PlayerChildState : State
    {
        protected PlayerChild m_child;
        protected PlayerChildStateName m_name;
        protected PlayerChildStateMachine m_stateMachine;

        public PlayerChildStateName Name { get { return m_name; } }

        public PlayerChildState(PlayerChild _playerChild, PlayerChildStateName _stateName)
        {
            m_child = _playerChild;
            m_name = _stateName;
            // Read once when the state is built, so the child's state machine must already be
            // assigned by then.
            m_stateMachine = _playerChild.StateMachine;
        }
    }
}
