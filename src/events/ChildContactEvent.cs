/*
 * An event that always uses the ChildContactEvent type and carries a Collision.
 */
using Dad;

namespace DadQuest.src.events
{
    public class ChildContactEvent : GameEvent
    {
        public Collision Collision;
        public ChildContactEvent(Collision _collision) : base(EventType.ChildContactEvent)
        {
            Collision = _collision;
        }
    }
}
