// HeirloomEvent: an event about one heirloom, e.g. that the player received it.
using DadQuest.src.inventory;

namespace DadQuest.src.events
{
    public class HeirloomEvent : GameEvent
    {
        public HeirloomData Heirloom { get; private set; }

        public HeirloomEvent(EventType _eventType, HeirloomData _heirloom) : base(_eventType)
        {
            Heirloom = _heirloom;
        }
    }
}
