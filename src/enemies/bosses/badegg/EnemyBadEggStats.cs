using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.bosses.badegg
{
    /// <summary>
    /// The Bad Egg boss's movement and attack numbers, read from BadEggAI.JSON; the ranges are
    /// measured from its start position.
    /// </summary>
    public class EnemyBadEggStats
    {
        public Vector2 FallGravity;
        public Vector2 FlySpeed;
        public Vector2 FlyAccel;
        public Vector2 PatrolRange;

        /// <summary>Horizontal speed while shooting (half of it while producing children).</summary>
        public float ShootFlySpeed;
        public float ShootSpeed;
        /// <summary>Eggs dropped in one shoot state.</summary>
        public int ShootNum;
        public float ShootReloadTime;
        /// <summary>Seconds after an attack before the next one may start.</summary>
        public float AttackDelay;
        /// <summary>Seconds a landed egg's fire burns.</summary>
        public float EggDuration;

        public int MaxChildren;
        public float ProduceReloadTime;
    }
}
