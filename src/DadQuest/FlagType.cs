/*
 * Enumerates named flags for save data, player and child state, inventory and toys, tutorials and
 * story events; each member takes an implicit value counting up from zero in the order listed.
 */
namespace DadQuest
{
    public enum FlagType
    {
        Seed,
        LastName,
        Cycles,
        FemDad,
        PlayerChildName,
        PlayerHasChild,
        UnlockedChildClasses,
        DadStats,
        ChildStats,
        TowerChildSave,
        SavePoint,
        PersistentData,
        Inventory,
        ToyBag,
        EquippedToys,
        Dadges,
        NumToyEquipSlots,
        ToyBagUnlocked,
        HeartContainers,
        TowersCompleted,
        HasDadGear,
        HasChildGear,
        PauseMenuState,
        TutorialSadDadActive,
        FirstChildSelect,
        RightChildSelected,
        LeftChildSelected,
        TutorialDeath,
        CEOTalkTutorial,
        Shipwrecked,
        ObtainedBlackenedAccessCard,
        SavedDesertChild,
        DesertDadKnockDownPlayer,
        ReadDadgeShrineBook,
        ShopkeeperVerified,
        EnteredDesertComplete,
        ObtainedPetRock,
        MeteorologistSequenceStarted,
        SavedMeteorologist,
        BadEggDefeated,
        DadgeShrineRobberComplete,
        TotemProphecy,
        GrandDadDoubleJumpComplete,
        PigFlipPartyComplete,
        Quest_PetRock,
        HudOpen,
        DadLookDirection,
        /// <summary>
        /// Flag_Num is 47, the count of flags listed above it, so an array sized by it has one slot
        /// per flag; any flag inserted above raises this value and renumbers every later member.
        /// </summary>
        Flag_Num
    }
}
