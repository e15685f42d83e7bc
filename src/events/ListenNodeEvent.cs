/*
 * Event that carries one tag string alongside its event type, with no processing of its own.
 */
using System;
using Dad;
using DadQuest.src;
using DadQuest.src.cutscenes;

namespace DadQuest.src.events
{
    [Serializable]
    public class ListenNodeEvent : GameEvent
    {
        public string Tag;

        public ListenNodeEvent(EventType _eventType, string _tag) : base(_eventType)
        {
            Tag = _tag;

        }

    } // Class
}
