/*
 * Abstract base for heirloom, toy and badge data. It holds name, description, rarity, price range
 * and the equipped flag, and it derives display text and textures from the name. The name doubles
 * as a TextureEnum member name, so GetTextureEnum throws if no member matches. Subclasses supply
 * EnumName and Clone, and GetPickUpType picks its category by runtime subclass.
 */
using DadQuest.src.player.child;
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.inventory
{
    public abstract class ItemData
    {
        private string m_name;
        private string m_description;
        private ItemRarity m_rarity;
        private Vector2 m_priceRange;
        private bool m_equipped;

        public abstract string EnumName
        {
            get;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Drops the first matching prefix from the start and turns underscores into spaces. For
        /// example, "Badge_Early_Bird" becomes "Early Bird Dadge" and "Heirloom_Old_Watch" becomes
        /// "Old Watch".
        /// </summary>
        public string ItemName
        {
            get
            {
                string temp = m_name;
                if(temp.Contains("Heirloom_"))
                {
                    temp = temp.Remove(0, "Heirloom_".Length);
                }
                else if(temp.Contains("Toy_"))
                {
                    temp = temp.Remove(0, "Toy_".Length);
                }
                else if(temp.Contains("Badge_"))
                {
                    temp = temp.Remove(0, "Badge_".Length);
                    temp += " Dadge";
                }
                return temp.Replace("_", " ");
            }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public ItemRarity Rarity
        {
            get { return m_rarity; }
            set { m_rarity = value; }
        }

        public Vector2 PriceRange
        {
            get { return m_priceRange; }
            set { m_priceRange = value; }
        }

        protected ItemData(string _name, string _description, ItemRarity _rarity, Vector2 _priceRange)
        {
            m_name = _name;
            m_description = _description;
            m_rarity = _rarity;
            m_priceRange = _priceRange;
        }

        public bool Equipped
        {
            get { return m_equipped; }
            set { m_equipped = value; }
        }

        /// <summary>
        /// The child heirloom takes its texture from the current child rather than from its own
        /// name.
        /// </summary>
        public TextureEnum GetTextureEnum()
        {
            var enumForm = (TextureEnum)Enum.Parse(typeof(TextureEnum), m_name);
            if (enumForm == TextureEnum.Heirloom_Child)
                return ChildStats.Child.GetTextureEnum();

            return enumForm;
        }

        /// <summary>
        /// Only the child heirloom is scaled, by 2 on each axis; this compares EnumName as text
        /// rather than the parsed enum.
        /// </summary>
        public Texture2D GetTexture2D()
        {
            Texture2D tex = Assets.GetTexture2D(GetTextureEnum());
            if (this.EnumName == HeirloomEnum.Heirloom_Child.ToString())
                return tex.Scale(new Vector2(2f, 2f));

            return tex;
        }

        /// <summary>
        /// Tested in order, and any other subclass gives Other.
        /// </summary>
        public PickUpType GetPickUpType()
        {
            if (this is HeirloomData)
                return PickUpType.Heirloom;
            else if (this is ToyData)
                return PickUpType.Toy;
            else if (this is BadgeData)
                return PickUpType.Badge;

            return PickUpType.Other;
        }

        public abstract ItemData Clone();
    }
}
