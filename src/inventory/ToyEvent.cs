// ToyEvent: an event about one toy, e.g. one bought, used up or equipped.
using DadQuest.src.events;

namespace DadQuest.src.inventory
{
    public class ToyEvent : GameEvent
    {
        public ToyData Toy { get; private set; }

        public ToyEvent(EventType _eventType, ToyData _toy) : base(_eventType)
        {
            Toy = _toy;
        }
    }
}
