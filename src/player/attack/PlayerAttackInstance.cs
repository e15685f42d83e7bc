/*
 * Adds the player attack's name and type to AttackInstance. Crit chance defaults to 0, knockback
 * and effect to none, and AlwaysHit to false.
 */
using Dad;
using System;

namespace DadQuest.src.player.attack
{
    public class PlayerAttackInstance : AttackInstance
    {
        public PlayerAttackName Name;
        public PlayerAttackType Type;

        public PlayerAttackInstance(PlayerAttackName _name, PlayerAttackType _type,
                                    Collider _collider, int _damage, float _critChance = 0,
                                    KnockBack _knockBack = null, AttackEffect _effect = null, bool _alwaysHit = false)
            : base(_collider, _damage, _critChance, _knockBack, _effect, _alwaysHit)
        {
            Name = _name;
            Type = _type;
        }
    }
}
