namespace DadQuest.src.enemies.enemies.bounceroller
{
    // All the states this object can be in.
    public enum EnemyBounceRollerStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, StartRoll, Roll, EndRoll, Num_BounceRollerStates};
}
