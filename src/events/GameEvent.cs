/*
 * Base game event that passes its EventType on as the int id and names itself after the enum
 * member.
 */
using Dad;
using System;

namespace DadQuest.src.events
{
    public class GameEvent : Event
    {
        public EventType Type;

        public GameEvent(EventType _eventType) : base((int)_eventType)
        {
            Type = _eventType;
            Name = Type.ToString();
        }
    }
}
