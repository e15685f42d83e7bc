namespace DadQuest.src.enemies.enemies.bundt
{
    // All the states this object can be in.
    public enum EnemyBundtStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, AttackHover, AttackCharge, Num_BundtStates};
}
