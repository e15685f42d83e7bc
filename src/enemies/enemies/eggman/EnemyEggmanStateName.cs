namespace DadQuest.src.enemies.enemies.eggman
{
    // All the states this object can be in.
    public enum EnemyEggmanStateName { Fly = EnemySharedStateName.Num_EnemySharedStates, Shoot, Num_EggmanStates};
}
