using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.bounceroller
{
    /// <summary>
    /// The bounce roller's movement numbers, read from BounceRollerAI.JSON.
    /// </summary>
    public class EnemyBounceRollerStats
    {
        public Vector2 FallGravity;
        public float FrictionGround;

        /// <summary>How close (on each axis) the player must come for it to start rolling.</summary>
        public Vector2 AttackRange;
        public float RollSpeed;
        public float RollAccel;
        /// <summary>Upward speed it leaps with each time it lands while rolling.</summary>
        public float BounceSpeed;
        public float RollTime;
    }
}
