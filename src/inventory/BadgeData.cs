/*
 * Item data for a badge that adds a BadgeEnum to the base item fields, passing Vector2.Zero as the
 * base's vector argument. EnumName reports the enum's name, and Clone returns a new BadgeData with
 * the same name, description, rarity and badge type.
 */
using Microsoft.Xna.Framework;


using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.inventory
{
  public class BadgeData : ItemData
  {
        BadgeEnum m_badgeType;
        public BadgeEnum BadgeType
        {
            get { return m_badgeType; }
            set { m_badgeType = value; }
        }        

        /// <summary>
        /// Initializes a BadgeData object
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_description"></param>
        /// <param name="_rarity"></param>
        /// <param name="_type"></param>
        public BadgeData(string _name, string _description, ItemRarity _rarity, BadgeEnum _type )
            : base(_name,_description,_rarity,Vector2.Zero)
        {
            m_badgeType = _type;
        }

    public override string EnumName
    {
      get
      {
        return m_badgeType.ToString();
      }
    }

        public override ItemData Clone()
        {
            return new BadgeData(Name, Description,Rarity, m_badgeType);
        }
    }
}
