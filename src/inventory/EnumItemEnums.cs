namespace DadQuest.src.inventory
{
    /// <summary>
    /// Toy is value 0 and so is the default for an unset ItemType.
    /// </summary>
    public enum ItemType { 
        Toy,
        Heirloom
    };

    // The different rarities an item can have
    public enum ItemRarity
    {
        /// <summary>
        /// Ordered from least to most rare, so comparisons by value follow rarity.
        /// </summary>
        Common,
        Uncommon,
        Rare,
        Super_Rare,
        Ultra_Rare,
        Special
    }

    // If an item does damage, this defines how it moves
    public enum ToyAbilityType
    {
        AI,
        Thrown,
        Summoned,
        Held,
        Hit,
        Neutral
    }

    // I need these separated for the toy / heirloom menu distinctions and icons
    public enum PickUpType
    {
        Heirloom,
        Toy,
        Badge,
        Other,
        /// <summary>
        /// Count of pick-up kinds; it is not a pick-up type and must stay last.
        /// </summary>
        Num_PickUpType
    }
}
