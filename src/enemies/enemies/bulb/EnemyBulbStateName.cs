namespace DadQuest.src.enemies.enemies.bulb
{
    // All the states this object can be in.
    public enum EnemyBulbStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, Patrol, Num_BubsStates};
}
