namespace DadQuest.src.enemies.enemies.eggdad
{
    // All the states this object can be in.
    public enum EnemyEggDadStateName { Fly = EnemySharedStateName.Num_EnemySharedStates, Num_EggDadStates};
}
