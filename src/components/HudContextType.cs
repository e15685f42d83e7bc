/*
 * Two HUD context kinds: OnScreen is zero and Distance is one.
 */
namespace DadQuest.src.components
{
    public enum HudContextType
    {
        OnScreen,
        Distance
    }
}
