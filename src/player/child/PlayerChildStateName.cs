/*
 * Names the states of the player's child: idle, held, falling, bouncing, returning and summoning,
 * plus a charge and a throw state for each throw kind.
 */
namespace DadQuest.src.player.child
{
    public enum PlayerChildStateName
    {
        /// <summary>
        /// Idle is 0, so a field that was never assigned holds Idle.
        /// </summary>
        Idle,
        Held,
        DefaultThrowCharge,
        DefaultThrow,
        Falling,
        Bouncing,
        Returning,
        Summoning,
        FakeSummoning,
        FollowingOther,
        StunGrenadeThrow,
        StunGrenadeCharge,
        PiercingThrow,
        PiercingThrowCharge,
        VortexThrow,
        VortexThrowCharge,
        FireThrow,
        FireThrowCharge,
        ShankThrowCharge,
        ShankThrow,
        BirdThrowCharge,
        BirdThrow,
        ToadThrowCharge,
        ToadThrow,
        BeastThrowCharge,
        BeastThrow,
        PowerThrow,
        PowerThrowCharge,
        HeldOther
    };
}
