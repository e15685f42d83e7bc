/*
 * Names child classes, ability kinds, return behaviors and level-up flags.
 */
namespace DadQuest.src.player.child
{
    public enum ChildClassType { Male, Female, Brick, Wooden, Num_ChildClass };
    public enum ChildAbilityType { Throw, Melee };
    public enum ChildReturnBehavior { Stand, Walk, Jump, Interact };
    /// <summary>
    /// Each nonzero value is a distinct power of two, so flags combine with OR, e.g. Transform |
    /// Ability is 6.
    /// </summary>
    public enum LevelUpFlag
    {
        None = 0,
        Transform = 2,
        Ability = 4,
        Behavior = 8
    }
}
