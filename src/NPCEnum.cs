/// <summary>
/// Gives each listed entry a fixed integer from 0 through 65, with the Child, Intel, Loyal, Other
/// and Power groups numbered by suffix in consecutive runs. NPC_Num closes the list as the count of
/// the entries before it.
/// </summary>
public enum NPCEnum
{
    /// <summary>
    /// Each suffixed group takes consecutive values, so a member's value is its group's first value
    /// plus its suffix; for example, NPC_Intel_2 is 3 + 2 = 5.
    /// </summary>
    NPC_Child_0 = 0,
    NPC_Child_1 = 1,
    NPC_Child_2 = 2,
    NPC_Intel_0 = 3,
    NPC_Intel_1 = 4,
    NPC_Intel_2 = 5,
    NPC_Intel_3 = 6,
    NPC_Intel_4 = 7,
    NPC_Intel_5 = 8,
    NPC_Loyal_0 = 9,
    NPC_Loyal_1 = 10,
    NPC_Loyal_2 = 11,
    NPC_Loyal_3 = 12,
    NPC_Loyal_4 = 13,
    NPC_Loyal_5 = 14,
    NPC_Loyal_6 = 15,
    NPC_Loyal_7 = 16,
    NPC_Other_0 = 17,
    NPC_Other_1 = 18,
    NPC_Other_2 = 19,
    NPC_Power_0 = 20,
    NPC_Power_1 = 21,
    NPC_Power_2 = 22,
    NPC_Power_3 = 23,
    NPC_Power_4 = 24,
    NPC_Power_5 = 25,
    NPC_Power_6 = 26,
    NPC_Power_7 = 27,
    NPC_BridgePilot = 28,
    NPC_Construction_0 = 29,
    NPC_Construction_1 = 30,
    NPC_CreditCardSalesperson = 31,
    NPC_CryptKeeper = 32,
    NPC_DadBed = 33,
    NPC_DadBed_Pillow = 34,
    NPC_GrandDad_DoubleJump = 35,
    NPC_Guard = 36,
    NPC_GuardHinter = 37,
    NPC_Lard = 38,
    NPC_Pig = 39,
    NPC_PlayerDad = 40,
    NPC_Robber = 41,
    NPC_Scientist = 42,
    NPC_Shopkeeper = 43,
    NPC_SkilletBoy = 44,
    NPC_TMRobber = 45,
    NPC_TMSecretary = 46,
    NPC_TowerMan = 47,
    NPC_ToyBagGirl = 48,
    NPC_UniversityHeadmaster = 49,
    NPC_WeirdBear = 50,
    NPC_WorldMap_Sign = 51,
    NPC_CEODad = 52,
    NPC_CEODad_Shoot = 53,
    NPC_DesertChild = 54,
    NPC_DesertDad = 55,
    NPC_DesertDad_Run = 56,
    NPC_ForestDad = 57,
    NPC_MountainDad = 58,
    /// <summary>
    /// These two entries lack the NPC_ prefix but share the same gap-free numbering.
    /// </summary>
    BadDadChargeEffect = 59,
    BadDad_sheet = 60,
    NPC_Zenrolio = 61,
    NPC_Eric = 62,
    NPC_Jack = 63,
    NPC_Obberio = 64,
    NPC_Quavivo = 65,
    /// <summary>
    /// Equals 66 because values run from 0 without gaps; inserting an entry above means renumbering
    /// every later entry and raising this value.
    /// </summary>
    NPC_Num = 66,
}
