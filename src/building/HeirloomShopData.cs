/*
 * Persistent list of heirlooms a shop offers, starting empty; the shop scene sets an entry to null
 * once it is sold.
 */
using System.Collections.Generic;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.building {
    public class HeirloomShopData : PersistentData {
        public List<HeirloomData> Heirlooms;

        public HeirloomShopData() {
            Heirlooms = new List<HeirloomData>();
        }
    }
}
