/*
 * An event with no data, typed by whatever EventType the caller passes.
 */
using Dad;

namespace DadQuest.src.events
{
    public class TestEvent : GameEvent
    {
        public TestEvent(EventType _eventType) : base(_eventType)
        {
        }
    }
}
