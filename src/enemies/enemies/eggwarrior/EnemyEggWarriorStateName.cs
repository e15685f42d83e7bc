namespace DadQuest.src.enemies.enemies.eggwarrior
{
    // All the states this object can be in.
    public enum EnemyEggWarriorStateName { Fly = EnemySharedStateName.Num_EnemySharedStates, Shoot, Num_EggmanStates, Dead = EnemySharedStateName.Dead, Hit = EnemySharedStateName.Hit, Stun = EnemySharedStateName.Stun};
}
