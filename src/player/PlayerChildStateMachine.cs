/*
 * Wraps the shared StateMachine for a PlayerChild, taking PlayerChildStateName values in place of
 * raw ints and casting the current state back to PlayerChildState.
 */
using DadQuest.src.player.child;
using Dad.components;

namespace DadQuest.src.player
{
	public class PlayerChildStateMachine : StateMachine
	{
        private PlayerChild m_playerChild;

		public PlayerChildStateMachine(PlayerChild _playerChild) : base()
		{
			m_playerChild = _playerChild;
		}

		public void AddState(PlayerChildStateName _stateName, PlayerChildState _state)
        {
            // The enum value is the integer key, so adding and going to a state must use the same
            // enum.
            AddState((int)_stateName, _state);
        }

        public void GotoState(PlayerChildStateName _stateName)
        {
            GotoState((int)_stateName);
        }

        public PlayerChildState CurrentState {
            get { return (PlayerChildState)m_currentState; }
        }
    }
}
