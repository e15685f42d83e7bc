// The state ids every enemy shares, and the ids the base enemy and the Bundt register states under.
namespace DadQuest.src.enemies
{
    /// <summary>
    /// Ids of the states every enemy has, the same numbers as Dad.components.State.Name. Each
    /// enemy numbers its own states from Num_EnemySharedStates on, so one state machine holds both.
    /// </summary>
    public enum EnemySharedStateName
    {
        Hit,
        Dead,
        Stun,
        Default,
        Num_EnemySharedStates
    }

    /// <summary>
    /// State ids named by the base enemy (hit, stun, dead) and by enemies that register their own
    /// states under shared names.
    /// </summary>
    public enum EnemyStateName
    {
        Hit = EnemySharedStateName.Hit,
        Dead = EnemySharedStateName.Dead,
        Stun = EnemySharedStateName.Stun,
        Default = EnemySharedStateName.Default,
        Bundt_Attack_Hover = enemies.bundt.EnemyBundtStateName.AttackHover,
        Bundt_Attack_Charge = enemies.bundt.EnemyBundtStateName.AttackCharge
    }
}
