/*
 * A game event whose only payload is a single string, set once at construction alongside its event
 * type.
 */
namespace DadQuest.src.events
{
    public class StringEvent : GameEvent
    {
        public string String;

        public StringEvent(EventType _eventType, string _string)
            : base(_eventType)
        {
            String = _string;
        }
    }
}
