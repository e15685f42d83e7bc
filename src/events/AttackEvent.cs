// AttackEvent: an attack (player's or enemy's) announced to everything that can be hit by it.
using DadQuest.src.player.attack;

namespace DadQuest.src.events
{
    /// <summary>Carries the attack; listeners test its collider against their own.</summary>
    public class AttackEvent : GameEvent
    {
        public AttackInstance Attack { get; private set; }

        public AttackEvent(EventType _eventType, AttackInstance _attack) : base(_eventType)
        {
            Attack = _attack;
        }
    }
}
