/*
 * Carries the AttackHitInfo of a landed hit through the event system; Enemy fires it as EnemyHit.
 */
using DadQuest.src.player.attack;

namespace DadQuest.src.events
{
    public class AttackHitEvent : GameEvent
    {
        public AttackHitInfo HitInfo;

        public AttackHitEvent(EventType _eventType, AttackHitInfo _info)
            : base(_eventType)
        {
            HitInfo = _info;
        }
    }
}
