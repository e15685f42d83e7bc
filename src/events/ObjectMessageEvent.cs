// ObjectMessageEvent: a text message addressed to or sent by one game object (text entry).
using Dad;

namespace DadQuest.src.events
{
    public class ObjectMessageEvent : GameEvent
    {
        /// <summary>The object the message belongs to; receivers check it is theirs.</summary>
        public GameObject Object { get; private set; }
        public string Message { get; private set; }

        public ObjectMessageEvent(EventType _eventType, GameObject _object, string _message) : base(_eventType)
        {
            Object = _object;
            Message = _message;
        }
    }
}
