/*
 * Game event that carries a PlayerChildClassData with its event type, so handlers can read which
 * child class the event concerns.
 */
#region using

using DadQuest.src.player.child;

#endregion // using

namespace DadQuest.src.events
{
    public class ChildClassEvent : GameEvent
    {
        public PlayerChildClassData ChildClass;

        public ChildClassEvent(EventType _eventType, PlayerChildClassData _childClass)
            : base(_eventType)
        {
            ChildClass = _childClass;
        }
    }
}
