/*
 * Player state machine that resets input on state changes. Whenever the machine leaves a state
 * that is not a PlayerStateControlled, and the player has an input component, it clears
 * PlayerInput. It then lets the new state react through CatchInputCleared, so stale presses from a
 * scripted state cannot trigger actions. The very first state, with no previous state, skips this.
 */
using DadQuest.src.player.states;
using Dad.components;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.player
{
    public class PlayerStateMachine : StateMachine
	{
		Player m_player;

		public PlayerStateMachine(Player _player): base()
        {
            m_player = _player;
        }

		protected override void StateChanged(State _prevState, State _newState)
        {
            base.StateChanged(_prevState, _newState);
			if(_prevState != null)
            {
                // This holds exactly when the previous state is not a PlayerStateControlled,
                // whatever the new state is.
                if(!(_prevState is PlayerStateControlled) || (!(_prevState is PlayerStateControlled) && _newState is PlayerStateControlled))
                {
                    if(m_player.PlayerInput != null)
                    {
                        System.Console.WriteLine("Player Control cleared");
                        m_player.PlayerInput.Clear();
                        if(CurrentState is PlayerState)
                        {
                            (CurrentState as PlayerState).CatchInputCleared();
                        }
                    }
                }
            }

            if(_prevState != null && _newState != null)
            {
                string prevStateName = Enum.GetName(typeof(PlayerStateName), ((PlayerState)_prevState).Name);
                string newStateName = Enum.GetName(typeof(PlayerStateName), ((PlayerState)_newState).Name);
            }
        }
    }
}
