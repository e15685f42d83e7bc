// What an enemy is made of and how far it is through its life: read from its Enemy*.JSON, kept
// with the chunk's saved state so a killed enemy stays dead.
using System;
using DadQuest.src.levelgeneration;
using Newtonsoft.Json;

namespace DadQuest.src.enemies
{
    /// <summary>
    /// One enemy's data: full and current health, the damage of each of its attacks (by index),
    /// its difficulty (health bar colour), what it drops, and whether it is still alive.
    /// </summary>
    public class EnemyData : PersistentData
    {
        /// <summary>The enemy class this data was made for.</summary>
        public Type EnemyType;

        public int Health;
        public float CurrentHealth;
        public bool Alive = true;

        /// <summary>Damage of each attack; index 0 is the main attack.</summary>
        public int[] Damage;
        public EnemyDifficulty Difficulty;
        public EnemyDropData Drops;

        /// <summary>
        /// The data as JSON. Serialising once at start-up sets Newtonsoft up for this type before
        /// any world file holding enemy data is written or read.
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
