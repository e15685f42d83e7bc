/*
 * Names the kinds of event, covering level editor changes, player and child progress, toys,
 * heirlooms, items, conversations, pedestals, menus and enemies. Members take implicit values
 * counting up from 0 in declaration order, so NumEvents, declared last, equals the number of real
 * events.
 */
using System;

namespace DadQuest.src.events
{
    public enum EventType
    {
        Test,
        String,
        Command,
        GameObjectMoved,
        LEMapCleared,
        LEMapLayerDeleted,
        LEMapLayerCreated,
        LEMapResized,
        LEUIElementAdded,
        LEMapLoaded,
        LETileLayerEdited,
        LEWindowMinimized,
        ChildLevelUp,
        ChildAbilityLevelUp,
        BadgeAdded,
        BadgeRemoved,
        PlayerDead,
        ToyEquipped,
        ToyUnequipped,
        HeirloomEquipped,
        HeirloomUnequipped,
        ToyAddedToBag,
        ToyRemovedFromBag,
        ConversationOverEvent,
        PlayerInteractEvent,
        HeirloomReceived,
        ToyReceived,
        PlayerAttackEvent,
        EnemyAttack,
        ButtonEvent,
        ChildLevelUpEnabled,
        ListenNodeEvent,
        FireNodeEvent,
        ItemReceived,
        HeirloomPickUp,
        OpenItemPickUpMenu,
        ResetPlayerState,
        LockedObjectEvent,
        EnemyKilled,
        TextEntryMenuOpen,
        TextEntryConfirm,
        PlayerDangerStatusChanged,
        ChildClassReset,
        ChildExpAdded,
        PedestalEvent,
        PedestalActivationEvent,
        ChildLevelUpComplete,
        FlagEvent,
        GravelAdded,
        HealthAdded,
        ChildAbilityCharged,
        ChildAbilityExit,
        OpenHeirloomInventory,
        HeirloomRequest,
        HeirloomGiven,
        ChildAbilityAdded,
        ConversationPortraitEvent,
        ChangeActiveSpeakerEvent,
        GetHeartContainer,
        ChildContactEvent,
        EnemyHit,
        OpenExitMenu,
        CrateDestroyed,
        /// <summary>
        /// NumEvents is 63 here. Inserting a member anywhere above it raises the value of every
        /// member after that point by one.
        /// </summary>
        NumEvents
    };
}
