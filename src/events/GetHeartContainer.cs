/*
 * An event with no data whose type is always GetHeartContainer.
 */
using Dad;
using DadQuest.src.inventory;
namespace DadQuest.src.events
{
    public class GetHeartContainer : GameEvent
    {
        public GetHeartContainer() : base(EventType.GetHeartContainer)
        {
        }
    }
}
