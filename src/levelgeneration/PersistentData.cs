// PersistentData: the base of the saved state that a level object of a persistent type keeps
// between visits to its chunk.
namespace DadQuest.src.levelgeneration
{
    /// <summary>
    /// One object's kept state. PersistentSpawnData makes one per object of each persistent type
    /// when the world is generated, and LevelChunk hands it to the object's Init(data) each time the
    /// chunk is built, so what the object writes into it is still there on the next visit.
    /// Subclasses (ChestData, NPCData, ToyShopData …) hold the fields.
    /// </summary>
    public class PersistentData
    {
        public PersistentData()
        {
        }
    }
}
