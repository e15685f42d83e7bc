/*
 * Game event carrying the player involved in an interaction, plus the event type handed to the
 * base class.
 */
using DadQuest.src.player;

namespace DadQuest.src.events
{
    public class PlayerInteractEvent : GameEvent
    {
        private Player m_player;
        public Player Player { get => m_player; }

        public PlayerInteractEvent(EventType _eventType, Player _player) : base(_eventType) {
            m_player = _player;
        }
    }
}
