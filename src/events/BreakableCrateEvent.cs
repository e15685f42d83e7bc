/*
 * A game event that carries the BreakableCrate it concerns, with the event type chosen by the
 * caller.
 */
using DadQuest.src.objects;

namespace DadQuest.src.events
{
    public class BreakableCrateEvent : GameEvent
    {
        public BreakableCrate Crate { get; private set; }

        public BreakableCrateEvent(EventType _eventType, BreakableCrate _crate) : base(_eventType)
        {
            this.Crate = _crate;
        }
    }
}
