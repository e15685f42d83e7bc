namespace DadQuest.src.enemies.enemies.roller
{
    // All the states this object can be in.
    public enum EnemyRollerStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, StartRoll, Roll, EndRoll, Num_RollerStates};

}
