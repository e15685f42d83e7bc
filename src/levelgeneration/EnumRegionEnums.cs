/*
 * Names the world regions and tower reward kinds; Region_Num equals the region count, eighteen.
 */
namespace DadQuest.src.levelgeneration
{
    public enum RegionEnum { Beach, Desert, Forest, Mountain, Underworld, DadgeShrine, Bridge, Burbs, Suburbs, Library, DadHouse, ForestVillage, MountainCity, Tutorial, TrialsTower, Tunnel, TestRegion, Overworld, Region_Num }
    public enum TowerRewardType { ChildAbility, Toy, HeartPiece}
}
