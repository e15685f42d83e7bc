// The state ids the Bad Egg boss registers its states under, and that its children fly in.
namespace DadQuest.src.enemies.bosses.badegg
{
    /// <summary>
    /// The boss's state ids. They equal the EnemyBadEggStateName (and shared) ids its states are
    /// built with, since the states look each other up by those; CanHit relies on FLY to
    /// ABSORBCHILD being the unhittable run.
    /// </summary>
    public enum EnemyStates
    {
        STATE_HIT = EnemySharedStateName.Hit,
        STATE_DEAD = EnemySharedStateName.Dead,
        STATE_STUN = EnemySharedStateName.Stun,
        STATE_FLY = EnemyBadEggStateName.Fly,
        STATE_SHOOT = EnemyBadEggStateName.Shoot,
        STATE_PRODUCE = EnemyBadEggStateName.Produce,
        STATE_TRANSFORM = EnemyBadEggStateName.Transform,
        STATE_SPECIALDEATH = EnemyBadEggStateName.SpecialDeath,
        STATE_ABSORBCHILD = EnemyBadEggStateName.AbsorbChild,
        STATE_HELP = EnemyBadEggStateName.HelpChildren
    }
}
