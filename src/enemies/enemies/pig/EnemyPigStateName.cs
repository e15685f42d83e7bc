namespace DadQuest.src.enemies.enemies.pig
{
    // The states of the pig enemy
    public enum EnemyPigStateName { 
        /// <summary>
        /// Starts at the shared state count, so pig states follow the shared ones in a single
        /// range.
        /// </summary>
        Idle = EnemySharedStateName.Num_EnemySharedStates,
        FlipPrepare,
        Flip,
        FlipEnd,
        /// <summary>
        /// Total state count; new pig states go before it.
        /// </summary>
        Num_PigStates };
}
