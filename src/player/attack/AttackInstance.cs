/*
 * Describes one attack: its collider, damage, crit chance, optional knockback and effect, and
 * whether it can hit a target in its Hit or Dead state. A target calls TriggerHit when it accepts
 * the attack, which passes the hit on to Hit subscribers.
 */
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.enemies;

namespace DadQuest.src.player.attack
{
    public abstract class AttackInstance
    {
        public delegate void AttackHitHandler(AttackHitInfo _hitInfo);

        public Collider Collider;
        public int Damage;
        public float CritChance;

        public KnockBack KnockBack;
        public AttackEffect Effect;

        public bool AlwaysHit;

        public event AttackHitHandler Hit;

        protected AttackInstance(Collider _collider, int _damage, float _critChance, KnockBack _knockBack = null, AttackEffect _effect = null, bool _alwaysHit = false)
        {
            Collider = _collider;
            Damage = _damage;
            CritChance = _critChance;
            KnockBack = _knockBack;
            Effect = _effect;
            AlwaysHit = _alwaysHit;
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        internal void TriggerHit(AttackHitInfo _hitInfo)
        {
            if (Hit != null)
                Hit(_hitInfo);
        }
    }
}
