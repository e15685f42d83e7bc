// VisualEffectType: the kinds of one-off visual effects shown at a place in the level.
namespace DadQuest.src.effects
{
    public enum VisualEffectType
    {
        /// <summary>The burst shown where something is hurt.</summary>
        Hurt,
    }
}
