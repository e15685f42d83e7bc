/*
 * Game event that carries the DeathType for a player death alongside its type.
 */
using DadQuest.src.player;
namespace DadQuest.src.events
{
    public class PlayerDeathEvent : GameEvent
    {
        public DeathType DeathType;
        public PlayerDeathEvent(EventType _eventType, DeathType _deathType) : base(_eventType)
        {
            this.DeathType = _deathType;
        }
    }
}
