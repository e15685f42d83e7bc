namespace DadQuest.src.enemies.enemies.bubs
{
    // All the states this object can be in.
    public enum EnemyBubsStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, Patrol, Shoot, Num_BubsStates};
}
