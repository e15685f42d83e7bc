// ChestData: the saved state of a chest: its item and whether the player took it.
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class ChestData : PersistentData
    {
        public ItemData Item;
        public bool Obtained;
    }
}
