/*
 * Declares three int-backed enums: sound effects, scripted special events and system text keys.
 * Each one ends in a _Num member whose value equals the count of entries before it, so it can
 * serve as an array length or loop bound. Values are implicit, starting at 0 and rising by one in
 * declaration order, so inserting, removing or reordering an entry shifts the value of every entry
 * after it.
 */
using Newtonsoft.Json;

#pragma warning disable 1591

namespace DadQuest.Data
{
    /// <summary>
    /// Sound ids mix music tracks and one-shot effects. BeachSurf is 0, MUSIC_Beach is 1 and
    /// MUSIC_Tutorial is 13. New sounds belong directly above Sfx_Num so that existing values stay
    /// put and Sfx_Num still counts them all.
    /// </summary>
    public enum SfxEnum : int
    {
        BeachSurf,
        MUSIC_Beach,
        MUSIC_Boss1,
        MUSIC_Burbs,
        MUSIC_DadFanfare,
        MUSIC_DadgeShrine,
        MUSIC_Desert,
        MUSIC_Home,
        MUSIC_IntroSequence,
        MUSIC_Library,
        MUSIC_ShopRadio,
        MUSIC_TitleLoop,
        MUSIC_Tower,
        MUSIC_Tutorial,
        MUSIC_TutorialRadio,
        MUSIC_TutorialUpper,
        BCHILD_FlipR,
        BCHILD_FootstepR1,
        BCHILD_FootstepR2,
        BCHILD_FootstepR3,
        BCHILD_LandR,
        BCHILD_TripFallR,
        BDAD_PowerUpR,
        CHILD_Charge,
        CHILD_Footstep1,
        CHILD_Footstep2,
        CHILD_Footstep3,
        CHILD_HitEnemy1,
        CHILD_HitEnemy2,
        CHILD_HitEnemy3,
        CHILD_Impact1,
        CHILD_Impact2,
        CHILD_Impact3,
        CHILD_Knife1,
        CHILD_Knife2,
        CHILD_Knife3,
        CHILD_Knife4,
        CHILD_MeleeCharge,
        CHILD_MeleeSwing,
        CHILD_MeleeSwingCharged,
        CHILD_PickUp,
        CHILD_Summon,
        CHILD_Throw,
        CHILD_ThrowCharged,
        CHILD_XP1,
        CHILD_XP2,
        CHILD_XP3,
        CHILD_XP4,
        DAD_Crouch,
        DAD_Drown,
        DAD_Footstep1,
        DAD_Footstep2,
        DAD_Footstep3,
        DAD_GravelCollect1,
        DAD_GravelCollect2,
        DAD_HurtF,
        DAD_HurtM,
        DAD_Jump,
        DAD_JumpDouble,
        DAD_JumpLedge,
        DAD_LadderClimb,
        DAD_LadderOn,
        DAD_Land,
        DAD_LedgeGrab,
        DAD_Slide1,
        DAD_Slide2,
        DAD_Slide3,
        DAD_WallLean,
        ENEMY_Death,
        ENEMY_Spawn,
        ENEMY_Speech,
        ENV_ChestDrop,
        ENV_ChestOpen,
        ENV_ChestRumble,
        ENV_CrateBreak,
        ENV_GateDoorClose,
        ENV_GateDoorOpen,
        ENV_GravelDrop1,
        ENV_GravelDrop2,
        ENV_ItemDrop,
        ENV_KeypadCodeFail,
        ENV_KeypadCodeSuccess,
        ENV_KeypadInteract,
        ENV_Lever,
        ENV_Movement,
        ENV_PortalUse,
        ENV_TMDoorClose,
        ENV_TMDoorOpen,
        MISC_Aura,
        MISC_BoatEngineIdle,
        MISC_BoatEngineMove,
        MISC_BoatSurf,
        MISC_CEODrawGun,
        MISC_CEOGunshot,
        MISC_ElectricBuzz,
        MISC_ElectricBuzzLoop,
        MISC_Explode,
        MISC_ExplodeSmall,
        MISC_Freeze,
        MISC_GravityWell,
        MISC_ItemGet,
        MISC_LevelUp,
        MISC_Rumbling1,
        MISC_Rumbling2,
        MISC_Splash,
        NPC_Speech1,
        NPC_Speech2,
        NPC_Speech3,
        NPC_Speech4,
        NPC_SpeechBubble,
        NPC_SpeechBubbleClose,
        NPC_SpeechBubbleExpand,
        UI_Click,
        UI_Close,
        UI_Confirm,
        UI_ConfirmBig,
        UI_Hover,
        UI_ItemClickHold,
        UI_ItemFail,
        UI_ItemLetGoPlace,
        UI_ItemUse,
        /// <summary>
        /// From here down the entries no longer follow the prefix grouping. Moving one up into its
        /// group, for example ENV_Whoosh among the ENV_ entries, would change its integer value and
        /// the value of every entry between the old and new positions.
        /// </summary>
        ENV_OpenGem_BaseAttack,
        ENV_Whoosh,
        MISC_NextStage,
        MISC_Evolved,
        MISC_WhatDoesItDo,
        DAD_ChildSwingPower,
        DAD_ChildSwing,
        /// <summary>
        /// Must stay last: its value equals the number of sounds above it (128), so it can size
        /// arrays indexed by SfxEnum; it is not itself a playable sound.
        /// </summary>
        Sfx_Num,
    }

    /// <summary>
    /// Identifies scripted story and tutorial events by name, running from NewGame_IntroSequence at
    /// 0 to Tutorial_SecretaryIntro at 27.
    /// </summary>
    public enum SpecialEventEnum : int
    {
        NewGame_IntroSequence,
        NewPathOpened,
        PreTitle_IntroSequence,
        Chapter1_BadDadDream0,
        Chapter1_BossEggNoise_0,
        Chapter1_BossEggNoise_1,
        Chapter1_BurbsIntroSequence,
        Chapter1_CorruptedEggBoss,
        Chapter1_DadgeShrineRobber,
        Chapter1_Shipwrecked,
        Chapter1_TotemProphecy,
        Chapter1_ToyBagTeach,
        Chapter1_WatchmanP1,
        Chapter1_WatchmanP2,
        Chapter1_WatchmanP3,
        Chapter2_GrandDadDoubleJump_Challenge,
        Chapter2_GrandDadDoubleJump_Complete,
        Chapter2_GrandDadDoubleJump_Enter,
        Chapter2_PigFlipGossip,
        Chapter2_PigFlipParty,
        TrialsTower_Reward,
        Tutorial_CEOTalk,
        Tutorial_ChildSelection,
        Tutorial_CombatRoom,
        Tutorial_EndSequence,
        Tutorial_GlitchRoomDisappear,
        Tutorial_PrisonerEscape,
        Tutorial_SecretaryIntro,
        /// <summary>
        /// Equals 28, the number of events above it, and is not itself an event; a new event must
        /// go above it to keep that count correct.
        /// </summary>
        SpecialEvent_Num,
    }

    /// <summary>
    /// Keys for fixed system strings, from System_Title at 0 to System_NameYourChild at 7.
    /// </summary>
    public enum SystemTextEnum : int
    {
        System_Title,
        System_NewGame,
        System_Continue,
        System_Options,
        System_EnterYourSurname,
        System_EnterYourSeed,
        System_ChooseAChild,
        System_NameYourChild,
        /// <summary>
        /// Equals 8, the number of text keys above it; new keys go above it so that it still equals
        /// the count.
        /// </summary>
        SystemText_Num,
    }

}

#pragma warning restore 1591
