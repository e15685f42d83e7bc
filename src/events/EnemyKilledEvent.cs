// EnemyKilledEvent: an enemy has died, or was found already dead when its level loaded.
using DadQuest.src.enemies;

namespace DadQuest.src.events
{
    public class EnemyKilledEvent : GameEvent
    {
        public Enemy Enemy { get; private set; }
        /// <summary>True when the enemy was dead before it spawned (a reloaded level).</summary>
        public bool AlreadyDead { get; private set; }

        public EnemyKilledEvent(EventType _eventType, Enemy _enemy, bool _alreadyDead) : base(_eventType)
        {
            Enemy = _enemy;
            AlreadyDead = _alreadyDead;
        }
    }
}
