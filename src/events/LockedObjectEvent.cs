/*
 * Event carrying a lock state and the game object it concerns; TeleportDoor fires one after each
 * recomputation of its lock.
 */
using DadQuest.src.objects;

namespace DadQuest.src.events
{
    public class LockedObjectEvent : GameEvent
    {
        public LockState State;
        public Dad.GameObject Source;

        public LockedObjectEvent(EventType _eventType, LockState _state, Dad.GameObject _source) : base(_eventType)
        {
            State = _state;
            Source = _source;
        }
    }
}
