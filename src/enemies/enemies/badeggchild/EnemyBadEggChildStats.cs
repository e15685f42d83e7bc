using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.badeggchild
{
    /// <summary>
    /// The Bad Egg child's movement and attack numbers, read from BadEggChildAI.JSON.
    /// </summary>
    public class EnemyBadEggChildStats
    {
        public Vector2 FallGravity;
        public Vector2 FlySpeed;
        public Vector2 FlyAccel;
        /// <summary>How far a child without a parent strays from its start.</summary>
        public Vector2 PatrolRange;

        /// <summary>Distance of the circle children fly around their parent.</summary>
        public float OrbitRadius;
        /// <summary>How close the player must be for a child to dive at them.</summary>
        public float AttackRange;
        /// <summary>Shortest and longest wait between dives, picked at random each time.</summary>
        public Vector2 AttackDelay;
        public float ShootSpeed;
        public float ShootTime;
    }
}
