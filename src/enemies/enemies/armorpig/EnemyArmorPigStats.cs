/*
 * Plain bag of tuning values for the armor pig: ground friction, fall gravity, patrol and attack
 * ranges, knockback vectors and run speed and timing. It has no behaviour.
 */
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.armorpig {
    public class EnemyArmorPigStats {
        public float FrictionGround;
        public Vector2 FallGravity;

        public Vector2 PatrolRange;
        public Vector2 AttackRange;

        public Vector2 HeadbuttKnockback;
        public Vector2 RunKnockback;
        public float RunMaxSpeed;
        public float RunAccel;
        public float RunDuration;
        public float RunPrepareDuration;
    }
}
