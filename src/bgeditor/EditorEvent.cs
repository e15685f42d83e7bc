/*
 * Event that uses its EditorEventType's integer value as its id and the enum's name as its Name.
 */
using Dad;

namespace DadQuest.src.bgeditor
{
    public class EditorEvent : Event
    {
        public EditorEventType Type;
        public EditorEvent(EditorEventType _eventType) : base((int)_eventType)
        {
            Type = _eventType;
            Name = Type.ToString();
        }
    }
}
