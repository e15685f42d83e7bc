namespace DadQuest.src.enemies.enemies.giantpigeon
{
    // All the states this object can be in.
    public enum EnemyGiantPigeonStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, Fly, Num_PigeonStates};
}
