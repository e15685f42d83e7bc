/*
 * Game event that carries one bool alongside its type.
 */
namespace DadQuest.src.events
{
    public class BoolEvent : GameEvent
    {
        public bool Value;
        public BoolEvent(EventType _eventType, bool _value) : base(_eventType) {
            this.Value = _value;
        }
    }
}
