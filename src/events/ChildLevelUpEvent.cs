/*
 * Game event recording a child level change as the level before and the level after, both as plain
 * integers.
 */
namespace DadQuest.src.events
{
    public class ChildLevelUpEvent : GameEvent
    {
        public int PrevLevel;
        public int NewLevel;

        public ChildLevelUpEvent(EventType _eventType, int _prevLevel, int _newLevel)
            : base(_eventType)
        {
            PrevLevel = _prevLevel;
            NewLevel = _newLevel;
        }
    }
}
