/*
 * An attack instance for enemies that adds a name and attack type to the collider, damage, crit
 * chance, knock-back and effect passed to the base.
 */
using DadQuest.src.enemies;
using System;

namespace DadQuest.src.player.attack
{
    public class EnemyAttackInstance : AttackInstance
    {
        public EnemyAttackName Name;
        public EnemyAttackType Type;

        public EnemyAttackInstance(EnemyAttackName _name, EnemyAttackType _type, Dad.Collider _collider, int _damage, float _critChance, KnockBack _knockBack = null, AttackEffect _effect = null, bool _alwaysHit = false) : base (_collider, _damage, _critChance, _knockBack, _effect, _alwaysHit)
        {
            Name = _name;
            Type = _type;
        }
    }
}
