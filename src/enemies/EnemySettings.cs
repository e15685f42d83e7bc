/*
 * Holds a single float setting named for when enemy health bars disappear.
 */
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.player;

namespace DadQuest.src.enemies
{
    public class EnemySettings
    {
        public float HealthbarDisappearTime;
    }
}
