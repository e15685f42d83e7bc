/*
 * A timed attack effect: Time is the stun length or burn duration in seconds, and BleedDamage is
 * the total burn damage.
 */
namespace DadQuest.src.player.attack
{
    public class AttackEffectTimed : AttackEffect
    {
        public float Time;
        public int BleedDamage;

        public AttackEffectTimed(AttackEffectType _type, float _time, int _bleedDamage = 0)
            : base(_type)
        {
            Time = _time;
            BleedDamage = _bleedDamage;
        }
    }
}
