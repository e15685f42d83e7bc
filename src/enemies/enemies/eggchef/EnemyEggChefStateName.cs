namespace DadQuest.src.enemies.enemies.eggchef
{
    // All the states this object can be in.
    public enum EnemyEggChefStateName { Fly = EnemySharedStateName.Num_EnemySharedStates, Shoot, Num_EggmanStates};
}
