using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggwarrior
{
    /// <summary>
    /// The egg warrior's movement numbers, read from EggWarriorAI.JSON; the ranges are in world
    /// units measured from its start position.
    /// </summary>
    public class EnemyEggWarriorStats
    {
        public Vector2 FallGravity;
        public Vector2 FlySpeed;
        public Vector2 FlyAccel;
        public float FollowRangeX;
        public float AttackRangeX;
        public Vector2 PatrolRange;

        public float ShootSpeed;
    }
}
