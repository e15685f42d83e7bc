// DesertDadNPCStateName: the moods the desert dad is put in by the boss reveal (DesertDadNPC.GoToState).
namespace DadQuest.src.npc
{
    public enum DesertDadNPCStateName { Attacked, UninterestedSmoke, SearchingForFightSmoke };
}
