/*
 * Holds the tuning numbers for player movement, grouped by falling, free movement, jumping, wall
 * clinging, edge grabbing, child swinging, rolling, sprinting, drowning, climbing, camera, hit
 * invincibility and slow summoning. Every field is a public float with no initializer, so a
 * default instance has all of them at zero. Times, speeds, accelerations, frictions and distances
 * sit side by side in the same struct, and each field keeps whatever unit its reader applies to
 * it.
 */
namespace DadQuest.src.player
{
    /// <summary>
    /// Because this is a struct, assigning it or passing it by value copies all of its fields.
    /// Editing such a copy leaves the original stats unchanged.
    /// </summary>
    public struct PlayerMoveStats 
    {
        // Falling
        public float GravityMag;
        public float FastFallSpeed;
        public float FastFallAccel;
        public float FallSpeed;
        public float HardLandingThreshold;

        // Free movement movement
        public float AirSpeedX;
        public float AirAccelX;
        public float RunSpeed;
        public float RunBackwardSpeed;
        public float RunAccel;
        public float EnemyJumpSpeed;
        public float EdgeJumpTime;

        // Height Jumping
        public float JumpPrepareTime;
        public float JumpSpeedFull;
        public float JumpSpeedShort;
        public float ShortHopTime;
        public float ShortHopFactor;
        public float GroundFriction;
        public float AirFriction;
        public float WallClingFriction;
        public float DoubleJumpSpeed;

        // Wall Clinging
        public float WallJumpSpeedY;
        public float WallJumpSpeedX;
        public float WallJumpTime;
        public float WallClingReleaseDelay;

        // Edge Grabbing
        public float MinEdgeGrabFallSpeed;
        public float EdgeGrabDelay;

        // Child Swinging
        public float ChildSwingAirImpulseY;
        public float ChildSwingImpulseAir;
        public float ChildSwingImpulseStanding;
        public float ChildSwingImpulseRunning;
        public float ChildSwingMinChargeTime;
        public float ChildSwingMinPowerChargeTime;
        public float ChildSwingEndLagSmall;
        public float ChildSwingEndLagLarge;
        public float ChildSwingDashMinChargeTime;
        public float ChildSwingDashDistance;
        public float ChildSwingDashEndLag;

        // Rolling
        public float RunRollInitSpeed;
        public float RunRollFriction;
        public float CrouchRollInitSpeed;
        public float CrouchRollFriction;
        public float StandRollInitSpeed;

        // Sprint
        public float SprintJumpSpeed;
        public float SprintMinChargeTime;
        public float SprintAccelGround;
        public float SprintAccelAir;
        public float SprintMaxSpeedGround;
        public float SprintMaxSpeedAir;
        public float SprintGroundFriction;
        public float SprintAirFriction;
        public float SprintEndTime;
        public float SprintCrashBounceX;
        public float SprintCrashBounceY;
        public float SprintShortHopFactor;
        public float SprintEndCrashTime;

        // Drowning
        public float DrownTime;

        // Climbing
        public float ClimbSpeedX;
        public float ClimbSpeedY;

        // Camera Tweaking
        public float CameraOffsetX;
        public float CameraOffsetY;
        public float CameraFollowSpeed;
        public float LookDownDistance;
        public float LookDownDelay;
        public float LookUpDistance;
        public float LookUpDelay;

        // Receiving Attack Stat
        public float HitInvincibilityTime;

        // Slow summon
        public float SlowSummonPreWaitTime;
        public float SlowSummonWaitTime;
    }
}
