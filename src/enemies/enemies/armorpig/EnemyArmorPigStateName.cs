namespace DadQuest.src.enemies.enemies.armorpig
{
    // The states of the armored pig enemy.
    public enum EnemyArmorPigStateName { 
        /// <summary>
        /// Numbering continues after the shared enemy states, so shared and pig-specific values
        /// never collide and one state table can hold both.
        /// </summary>
        Idle = EnemySharedStateName.Num_EnemySharedStates, 
        Headbutt, 
        Run, 
        RunPrepare, 
        RunStop, 
        Block, 
        /// <summary>
        /// Equals the total count of shared plus armor pig states, so it can size a per-state
        /// array.
        /// </summary>
        Num_ArmorPigStates 
    };
}
