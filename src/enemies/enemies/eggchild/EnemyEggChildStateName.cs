namespace DadQuest.src.enemies.enemies.eggchild
{
    // All the states this object can be in.
    public enum EnemyEggChildStateName { Fly = EnemySharedStateName.Num_EnemySharedStates, Num_EggChildStates};
}
