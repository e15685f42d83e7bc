namespace DadQuest.src.enemies.enemies.badeggchild
{
    // The states of the bad egg child enemy.
    public enum EnemyBadEggChildStateName { 
        /// <summary>
        /// Starts where the shared enemy states end, so these values extend the shared set without
        /// overlap.
        /// </summary>
        Fly = EnemySharedStateName.Num_EnemySharedStates, 
        Orbit, 
        Retreat,
        Shoot,
        /// <summary>
        /// Total of shared and child states; keep it last so it stays the count.
        /// </summary>
        Num_EggChildStates 
    };
}
