/*
 * Lets EventListener subscriptions take the game's EventType enum by casting it to the int id the
 * listener uses. A null listener is ignored instead of throwing.
 */
using Dad;

namespace DadQuest.src.events
{
    public static class EventExtensions
    {
        public static void SubscribeToEvent(this EventListener _eventListener, EventType _eventType)
        {
            if(_eventListener != null)
            {
                _eventListener.SubscribeToEvent((int)_eventType);
            }
        }

        public static void UnsubscribeFromEvent(this EventListener _eventListener, EventType _eventType)
        {
            if(_eventListener != null)
            {
                _eventListener.UnsubscribeFromEvent((int)_eventType);
            }
        }
    }
}
