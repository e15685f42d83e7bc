/*
 * Holds tuning values for the egg-child enemy: fall gravity, flight speed and acceleration, and
 * patrol range.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchild{
    public class EnemyEggChildStats{
        public Vector2 FallGravity;
        public Vector2 FlySpeed;
        public Vector2 FlyAccel;
        public Vector2 PatrolRange;
    }
}
