/*
 * Save data for a toy shop: the list of toys it stocks, empty when constructed.
 */
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using System.Collections.Generic;

namespace DadQuest.src.building
{
    public class ToyShopData : PersistentData
    {
        public List<ToyData> Toys;

        public ToyShopData() : base()
        {
            Toys = new List<ToyData>();
        }
    }
}
