// The rewards a child level can give, as bits of the mask ChildStats.GetLevelReward returns.
namespace DadQuest.src.player.child
{
    /// <summary>
    /// Bits of a level's reward mask. The mask is built from LevelUpFlag names read from
    /// ChildLevelRewards.json, so each reward has the same value as its flag.
    /// </summary>
    [System.Flags]
    public enum ChildLevelUpRewards
    {
        None = (int)LevelUpFlag.None,
        Transform = (int)LevelUpFlag.Transform,
        Ability = (int)LevelUpFlag.Ability,
        Behavior = (int)LevelUpFlag.Behavior
    }
}
