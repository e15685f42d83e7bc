// A component that runs one of a set of states, keyed by int ids.
using System;
using System.Collections.Generic;

namespace Dad.components
{
    /// <summary>
    /// Holds states by int id and runs the current one: each update it updates the state, then
    /// changes to whatever the state's CheckStateChange returns. A change exits the old state,
    /// keeps it as PreviousState, enters the new one and then calls StateChanged.
    /// </summary>
    public class StateMachine : Component
    {
        protected readonly Dictionary<int, State> m_states = new Dictionary<int, State>();
        protected State m_currentState;
        protected State m_previousState;

        public State CurrentState { get { return m_currentState; } }
        public State PreviousState { get { return m_previousState; } }

        /// <summary>Adds the state under the id, replacing any state already there.</summary>
        public void AddState(int _id, State _state)
        {
            m_states[_id] = _state;
        }

        /// <summary>The state with the id, or null.</summary>
        public State GetState(int _id)
        {
            m_states.TryGetValue(_id, out State state);
            return state;
        }

        /// <summary>The state whose id is the enum value's number, or null.</summary>
        public State GetState(Enum _id)
        {
            return GetState(Convert.ToInt32(_id));
        }

        /// <summary>Changes to the state with the id, even if it is the current one.</summary>
        public void GotoState(int _id)
        {
            ChangeState(m_states[_id]);
        }

        public void GotoState(Enum _id)
        {
            GotoState(Convert.ToInt32(_id));
        }

        public override void Update()
        {
            if (m_currentState == null)
                return;
            m_currentState.Update();
            State next = m_currentState.CheckStateChange();
            if (next != null && next != m_currentState)
                ChangeState(next);
        }

        private void ChangeState(State _state)
        {
            State previous = m_currentState;
            previous?.Exit();
            m_previousState = previous;
            m_currentState = _state;
            _state.Enter();
            StateChanged(previous, _state);
        }

        /// <summary>Called after each change, once the new state has been entered.</summary>
        protected virtual void StateChanged(State _prevState, State _newState)
        {
        }
    }
}
