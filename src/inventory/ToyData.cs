using System;
using Microsoft.Xna.Framework;
using DadQuest.src.effects;
using Dad;

namespace DadQuest.src.inventory
{
    /// <summary>
    /// A consumable item with a limited number of uses. It takes itself out of the inventory when
    /// the uses run out.
    /// </summary>
    public class ToyData : ItemData
    {
        // The type of toy
        ToyEnum m_toyType;

        // The type of ability the toy provides
        ToyAbilityType m_toyAbilityType;

        // Maximum number of uses
        int m_maxUses;

        // Minimum Level required for the toy to be bound to the player
        int m_minLevel;

        // Remaining uses of the toy
        int m_remainingUses;

        // Boolean for whether or not it is in the player's toy bag
        bool m_inToyBag;

        public ToyEnum ToyType { get { return m_toyType; } set { m_toyType = value; } }
        public ToyAbilityType AbilityType { get { return m_toyAbilityType; } set { m_toyAbilityType = value; } }
        public int MaxUses { get { return m_maxUses; } set { m_maxUses = value; } }
        public int MinLevel { get { return m_minLevel; } set { m_minLevel = value; } }
        public int RemainingUses { get { return m_remainingUses; } set { m_remainingUses = value; } }
        public bool InToyBag { get { return m_inToyBag; } set { m_inToyBag = value; } }

        public override string EnumName {  get { return m_toyType.ToString(); } }

        /// <summary>
        /// Starts with all uses left. MinLevel and InToyBag keep their defaults of 0 and false.
        /// </summary>
        public ToyData(string _name, string _description, ItemRarity _rarity, ToyEnum _type, ToyAbilityType _abilityType, int _maxUses, Vector2 _priceRange) : base(_name, _description, _rarity, _priceRange)
        {
            m_toyType = _type;
            m_toyAbilityType = _abilityType;
            m_maxUses = _maxUses;
            m_remainingUses = _maxUses;
        }

        /// <summary>
        /// Use one unit of the toy's remaining uses. 
        /// </summary>
        /// <returns>Number of remaining uses.</returns>
        public int Use()
        {
            // Zero uses left, or fewer, queues removal. Calling again after that keeps lowering
            // the count below zero.
            RemainingUses--;
            if(RemainingUses <= 0) 
                Inventory.RemoveItemDelayed(this);

            // Can be 0 or negative once the toy is used up.
            return RemainingUses;
        }

        /// <summary>
        /// The clone starts with full uses. Remaining uses, MinLevel and InToyBag are not copied.
        /// </summary>
        public override ItemData Clone()
        {
            return new ToyData(Name, Description, Rarity, m_toyType, m_toyAbilityType, m_maxUses, PriceRange);
        }
    }
}
