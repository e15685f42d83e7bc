// Names for the kinds of attack effect that the player's hit handling tests for.
namespace DadQuest.src.player.attack
{
    /// <summary>
    /// Effect kinds as the player sees them. Time is the effect that holds its target in place
    /// for a time (a stun), so an attack carrying it puts the dad in his stun state for the
    /// effect's Time instead of knocking him back.
    /// </summary>
    public static class AttackType
    {
        public const AttackEffectType Time = AttackEffectType.Stun;
    }
}
