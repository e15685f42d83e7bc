/// <summary>
/// Holds twelve relative paths to ability JSON files, written with escaped backslash separators and
/// ordered alphabetically by file name. The array is a public, non-readonly static field, so any
/// code can replace it or any of its entries, and every reader sees that change.
/// </summary>
public static class ChildAbilityClass
{
    public static string[] pathArray = {"Assets\\json\\player\\child\\abilities\\ChildAbility_Bird.json","Assets\\json\\player\\child\\abilities\\ChildAbility_DashAttack.json","Assets\\json\\player\\child\\abilities\\ChildAbility_DefaultMelee.json","Assets\\json\\player\\child\\abilities\\ChildAbility_DefaultThrow.json","Assets\\json\\player\\child\\abilities\\ChildAbility_FireThrow.json","Assets\\json\\player\\child\\abilities\\ChildAbility_PiercingThrow.json","Assets\\json\\player\\child\\abilities\\ChildAbility_PowerThrow.json","Assets\\json\\player\\child\\abilities\\ChildAbility_Shank.json","Assets\\json\\player\\child\\abilities\\ChildAbility_SmashMelee.json","Assets\\json\\player\\child\\abilities\\ChildAbility_StunGrenade.json","Assets\\json\\player\\child\\abilities\\ChildAbility_Toad.json","Assets\\json\\player\\child\\abilities\\ChildAbility_Whirlpool.json"};
}
