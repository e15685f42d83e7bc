/*
 * Game event carrying the pedestal that fired it, so listeners can match it against their own
 * connections.
 */
using DadQuest.src.objects;

namespace DadQuest.src.events
{
    public class PedestalEvent : GameEvent
    {
        public Pedestal Pedestal;

        public PedestalEvent (EventType _eventType, Pedestal _pedestal) : base(_eventType)
        {
            Pedestal = _pedestal;
        }
    }
}
