/*
 * A game event that carries a level editor map alongside its event type, exposed read-only through
 * Map.
 */
using DadQuest.src.leveleditor;

namespace DadQuest.src.events
{
    public class LEMapEvent : GameEvent
    {
        private LEMap m_map;

        public LEMap Map
        {
            get
            {
                return m_map;
            }
        }

        public LEMapEvent(EventType _eventType, LEMap _map) : base(_eventType)
        {
            m_map = _map;
        }
    }
}
