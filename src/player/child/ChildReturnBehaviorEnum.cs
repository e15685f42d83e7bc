// Named levels of the child's return behaviour that familiars compare against.
namespace DadQuest.src.player.child
{
    /// <summary>
    /// Thresholds on ChildReturnBehavior, which is ordered from standing still upward. Follow is
    /// the first behaviour in which the child goes after the dad by itself (walking), so a
    /// behaviour at or above it makes companions follow too.
    /// </summary>
    public static class ChildReturnBehaviorEnum
    {
        public const ChildReturnBehavior Follow = ChildReturnBehavior.Walk;
    }
}
