/*
 * Item data for an heirloom that adds its HeirloomEnum type, which EnumName reports by member
 * name.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.inventory
{
    public class HeirloomData : ItemData
    {
        private HeirloomEnum m_heirloomType;
        public HeirloomEnum HeirloomType { get { return m_heirloomType; } set { m_heirloomType = value; } }

        public HeirloomData(string _name, string _description, ItemRarity _rarity, HeirloomEnum _type, Vector2 _priceRange) : base(_name, _description, _rarity, _priceRange)
        {
            m_heirloomType = _type;
        }

        public override string EnumName { get { return m_heirloomType.ToString(); } }

        public override ItemData Clone()
        {
            // Builds a fresh instance from the same fields, so setting the copy's HeirloomType
            // leaves the original unchanged.
            return new HeirloomData(Name, Description, Rarity, m_heirloomType, PriceRange);
        }
    }
}
