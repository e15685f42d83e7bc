/*
 * Carries the data of one badge along with the event type, so listeners of badge events can tell
 * which badge changed.
 */
using DadQuest.src.inventory;

namespace DadQuest.src.events
{
    public class BadgeEvent : GameEvent
    {
        private BadgeData m_badge;

        public BadgeData Badge
        {
            get { return m_badge; }
        }

        public BadgeEvent(EventType _eventType, BadgeData _badge)
            : base(_eventType)
        {
            m_badge = _badge;
        }
    }
}
