namespace DadQuest.src.enemies.enemies.vulture
{
    // All the states this object can be in.
    public enum EnemyVultureStateName { Patrol = EnemySharedStateName.Num_EnemySharedStates, Attack, Num_VultureStates};
}
