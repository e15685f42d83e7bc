namespace DadQuest.src.enemies.enemies.pigeon
{
    // All the states this object can be in.
    public enum EnemyPigeonStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, Fly, Num_PigeonStates};
}
