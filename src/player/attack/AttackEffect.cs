// An effect an attack applies on a hit besides damage and knock-back (stun, burn, ...).
namespace DadQuest.src.player.attack
{
    /// <summary>
    /// What an attack does to its target besides damage; enemies switch on Type, and effects
    /// with a duration are AttackEffectTimed.
    /// </summary>
    public class AttackEffect
    {
        public AttackEffectType Type;

        public AttackEffect(AttackEffectType _type)
        {
            Type = _type;
        }
    }
}
