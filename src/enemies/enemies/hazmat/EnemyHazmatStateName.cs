/*
 * Lists the hazmat enemy states, numbered to follow on from the shared enemy states.
 */
namespace DadQuest.src.enemies.enemies.hazmat
{ 
    public enum EnemyHazmatStateName { 
        Idle = EnemySharedStateName.Num_EnemySharedStates, Walk, Shuffle, SlamAttack, PushAttack, ThrowRelease, ThrowWait, ThrowCatch, Block, Num_HazmatStates};
}
