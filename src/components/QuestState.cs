/*
 * Four quest states: unlocked or locked waiting, started, and completed, valued zero to three.
 */
namespace DadQuest.src.components
{
    public enum QuestState
    {
        UnlockedQuestWaiting,
        LockedQuestWaiting,
        StartedQuest,
        CompletedQuest
    }
}
