/*
 * Defines every player state. The real states take implicit values from Null at 0 up to
 * CutsceneHardHitGetup at 57. The aliases declared after them reuse those values, so an alias and
 * its target are the same state at run time.
 */
namespace DadQuest.src.player
{
    // Defines all the states the player can be in
    public enum PlayerStateName
    {
        /// <summary>
        /// Null is 0, so a PlayerStateName field that was never assigned holds Null.
        /// </summary>
        Null,
        Idle,
        LookUp,
        LeanLeft,
        LeanRight,
        Walking,
        Running,
        JumpPrepare,
        Jumping,
        FallingSlow,
        FallingFast,
        Landing,
        Crouch,
        DoubleJump,
        WallClingLeft,
        WallClingRight,
        WallClingReleaseLeft,
        WallClingReleaseRight,
        WallJumpLeft,
        WallJumpRight,
        EdgeHangLeft,
        EdgeHangRight,
        Dead,
        ChildSwingDefaultCharge,
        ChildSwingPowerCharge,
        ChildSwingPower,
        ChildSwingDown,
        ChildSwingUp,
        ChildSwingDashCharge,
        ChildSwingDash,
        CrouchRollLeft,
        CrouchRollRight,
        RunRollLeft,
        RunRollRight,
        StandRollLeft,
        StandRollRight,
        Flex,
        SprintPrepare,
        SprintLeft,
        SprintRight,
        SprintEnd,
        HardHitFall,
        HardHitGetup,
        SoftHit,
        CutsceneControlled,
        CutsceneControlledNoForce,
        Fallen,
        ShipwreckedGetUp,
        Drowning,
        Climbing,
        Stun,
        ItemPickup,
        Throw,
        CutsceneRun,
        SlowSummon,
        CutsceneCrouch,
        CutsceneHardHitFall,
        CutsceneHardHitGetup,
        /// <summary>
        /// Other names the states use for the states above; each equals the state it names.
        /// </summary>
        Duck = Crouch,
        /// <summary>
        /// A switch cannot hold separate case labels for an alias and its target, because they
        /// share a value. Such code compiles only if it keeps one of the two.
        /// </summary>
        Ducking = Crouch,
        LieDownSingleImage = Crouch,
        /// <summary>
        /// Walk equals Running, not Walking, so a check against Walk matches the Running state.
        /// </summary>
        Walk = Running,
        RollLeft = StandRollLeft,
        RollRight = StandRollRight,
        FastRunLeft = RunRollLeft,
        FastRunRight = RunRollRight,
        Falling = FallingSlow,
        /// <summary>
        /// Bounce and Falling both equal FallingSlow and cannot be told apart from it.
        /// </summary>
        Bounce = FallingSlow,
        FallingSlowLeftWall = WallClingLeft,
        FallingSlowRightWall = WallClingRight,
        WallReleaseLeft = WallClingReleaseLeft,
        WallReleaseRight = WallClingReleaseRight,
        Climb = Climbing,
        Shipwrecked = Fallen
    };
}
