// The state ids the eggman registers its states under.
namespace DadQuest.src.enemies.enemies.eggman
{
    /// <summary>
    /// The eggman's state ids: the shared hit, dead and stun ids, and its own fly and shoot ids,
    /// which its states look each other up by.
    /// </summary>
    public enum EnemyStateTypes
    {
        Hit = EnemySharedStateName.Hit,
        Dead = EnemySharedStateName.Dead,
        Stun = EnemySharedStateName.Stun,
        Fly = EnemyEggmanStateName.Fly,
        Shoot = EnemyEggmanStateName.Shoot
    }
}
