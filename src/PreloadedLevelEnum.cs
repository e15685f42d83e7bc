/// <summary>
/// Numbers seventeen levels alphabetically from 0 to 16, and PreloadedLevel_Num equals their count.
/// </summary>
public enum PreloadedLevelEnum
{
    Beach = 0,
    Bridge = 1,
    Burbs = 2,
    DadgeShrine = 3,
    DadHouse = 4,
    Desert = 5,
    Forest = 6,
    ForestVillage = 7,
    Library = 8,
    Mountain = 9,
    MountainCity = 10,
    Suburbs = 11,
    TestRegion = 12,
    TrialsTower = 13,
    Tunnel = 14,
    Tutorial = 15,
    Underworld = 16,
    PreloadedLevel_Num = 17,
}
