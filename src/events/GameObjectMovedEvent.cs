// Event fired when an object is moved, carrying the object and its old and new positions.
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.events
{
    public class GameObjectMovedEvent : GameEvent
    {
        public GameObject GameObject { get; private set; }
        public Vector2 From { get; private set; }
        public Vector2 To { get; private set; }

        public GameObjectMovedEvent(EventType _eventType, GameObject _gameObject, Vector2 _from, Vector2 _to) : base(_eventType)
        {
            GameObject = _gameObject;
            From = _from;
            To = _to;
        }
    }
}
