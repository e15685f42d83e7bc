/*
 * Pairs a target region with a level tag, as returned by TagDoor.DetermineDoorTarget(string).
 */
namespace DadQuest.src.levelgeneration
{
    public struct LevelGotoTagInfo
    {
        public RegionEnum Region;
        public string Tag;

        public LevelGotoTagInfo(RegionEnum _region, string _tag)
        {
            Region = _region;
            Tag = _tag;
        }
    }
}
