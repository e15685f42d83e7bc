// PersistentSaveData: the part of a chunk's spawn data meant for the save file.
namespace DadQuest.src.levelgeneration
{
    /// <summary>
    /// Each PersistentSpawnData carries one. It holds nothing yet: the save file keeps flags,
    /// stats and inventory, not the state of the chunks' objects.
    /// </summary>
    public class PersistentSaveData
    {
    }
}
