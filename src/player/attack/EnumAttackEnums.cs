/*
 * Names attack effects, the categories and names of player and enemy attacks, and knockback kinds.
 * Each enum counts from 0, so None is the default for the enums that start with it.
 */
namespace DadQuest.src.player.attack
{
    public enum AttackEffectType
    {
        Stun,
        Freeze,
        Burn,
        Confuse,
        /// <summary>
        /// NumTypes equals the number of effect types before it, four.
        /// </summary>
        NumTypes
    }

    // Enemy attacks types
    public enum EnemyAttackType{
        None,
        Contact,
        Projectile,
        Melee
    };

    public enum PlayerAttackType
    {
        None,
        Melee,
        Throw,
        Familiar,
        Special,
        Summon,
        Toy
    };

    // This defines the overall attack name enum
    public enum PlayerAttackName
    {
        /// <summary>
        /// PlayerAttackName values run from None at 0 to ExplosionTag at 18, in declaration order.
        /// </summary>
        None,
        ThrowDefault,
        MeleeDefault,
        SummonDefault,
        FastFall,
        Vortex,
        MeleeDash,
        MeleeSmash,
        BirdSwoop,
        FireThrowTrail,
        FireThrowExplosion,
        Flex,
        ThrowStun,
        ThrowPower,
        ThrowPiercing,
        ThrowVortex,
        Shank,
        PushBoxFall,
        ExplosionTag
    }

    // This defines the overall enemy attack names
    public enum EnemyAttackName
    {
        /// <summary>
        /// EnemyAttackName values run from None at 0 to PigFlip at 20.
        /// </summary>
        None,
        HazmatPush,
        HazmatShield,
        GiantPigeonHit,
        EggWarriorContact,
        EggmanEgg,
        EggChefEgg,
        BundtContact,
        BundtBurst,
        BulbShard,
        RollerRoll,
        VultureSwoop,
        BubsBomb,
        BounceRollerRoll,
        BadEggChildContact,
        BadEggContat,
        BadEggFire,
        BadEggShot,
        ArmorPigHeadbutt,
        ArmorPigCharge,
        PigFlip,
    }


    // The type of knockback, either relative or a setting value
    public enum KnockBackType
    {
        /// <summary>
        /// Relative is 0, so it is the default knockback kind.
        /// </summary>
        Relative,
        Absolute,
        KnockDown
    };
}
