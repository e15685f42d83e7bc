/*
 * Flight and attack tuning for the eggman. PatrolRange is a half-extent around the start position,
 * and ShootSpeed is the egg's initial downward speed.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggman{
    public class EnemyEggmanStats{
        public Vector2 FallGravity;
        public Vector2 FlySpeed;
        public Vector2 FlyAccel;
        public float FollowRangeX;
        public float AttackRangeX;
        public Vector2 PatrolRange;

        public float ShootSpeed;
        public Vector2 AttackDelay;
    }
}
