/*
 * Moves the shank familiar according to the child's return behaviour setting. At Follow or higher,
 * it walks toward the nearest living enemy within 400 units, or toward the child if there is none,
 * and hops or jumps whenever grounded. Below Follow, it stays in place and hops at random
 * intervals while glancing toward the player.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.enemies;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.player.child.familiars.shank
{
    public class PlayerFamiliarShankStateFollowing : PlayerFamiliarShankState
    {
        private float m_walkSpeed = 240;
        private float m_walkAccel = 1600;
        private float m_followDistance = 32;
        private float m_hopImpulse = 180f;
        private float m_jumpImpulse = 500;
        private float m_hopTimer;

        public PlayerFamiliarShankStateFollowing(PlayerFamiliarShankChild _familiar) : base(_familiar, PlayerFamiliarShankStateName.Following)
        {

        }

        public override void Enter()
        {
            base.Enter();
            // The first waiting hop comes one second after entering.
            m_hopTimer = 1;
        }

        public override void Update()
        {
            base.Update();

            // Compares enum values by their order, so every value declared at or after Follow uses
            // FollowBehavior.
            if(ChildStats.Child.ReturnBehavior >= ChildReturnBehaviorEnum.Follow)
            {
                FollowBehavior();
            }
            else
            {
                WaitBehavior();
            }
        }

        private void WaitBehavior()
        {
            if (m_hopTimer > 0)
            {
                m_hopTimer -= Time.DeltaTime;
                if (m_hopTimer <= 0)
                {
                    m_familiar.Physics.ApplyImpulse(Axis2D.Y, -200);
                    if (m_familiar.OnScreen())
                    {
                        Audio.PlaySound(DadMath.Choose<SfxEnum>(new SfxEnum[] { SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3 }), 0.1f);
                    }
                    // Each later hop waits a random 0.25 to 1.25 seconds.
                    m_hopTimer = DadMath.RandomRange(0.25f, 1.25f);

                    //Quick peek player
                    var player = m_familiar.Player;
                    if (player != null)
                    {
                        m_familiar.ChildSprite.Flippage = player.Position.X < m_familiar.Position.X ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                    }
                }
            }
        }

        private void FollowBehavior()
        {
            DQGameObject child = m_familiar.Child;

            var enemies = m_familiar.Scene.FindAllGameObjects("Enemy");

            // The limit is a squared distance: 160000 is 400 squared, so only enemies within 400
            // units replace the child as the goal. Spawners are skipped.
            var dist = 160000f;
            Enemy closest = null;
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] is Enemy && !(enemies[i] is EnemySpawner))
                {
                    var enemy = (Enemy)enemies[i];

                    if (enemy.Alive)
                    {
                        var d = (enemy.Position - m_familiar.Position).LengthSquared();
                        if (d < dist)
                        {
                            closest = enemy;
                            dist = d;
                        }
                    }
                }
            }

            if (closest != null)
            {
                child = closest;
            }

            //Movement
            if (child.Position.X + m_followDistance < m_familiar.Position.X)
            {
                // When the goal is more than 32 to the left, the familiar accelerates left at 1600
                // up to a speed of 240 and faces left; the mirror case handles the right. Within
                // 32 either way, only the base friction acts.
                m_familiar.Physics.ApplyForceUntil(Axis2D.X, -m_walkAccel, -m_walkSpeed);

                m_familiar.ChildSprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            }
            else if (child.Position.X - m_followDistance > m_familiar.Position.X)
            {
                m_familiar.Physics.ApplyForceUntil(Axis2D.X, m_walkAccel, m_walkSpeed);

                m_familiar.ChildSprite.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
            }

            //Jump or hop
            if (m_familiar.OnGround)
            {
                //Jump if obstacle ahead, or if close enemy above
                if(m_familiar.HitBox.Collide(new Vector2(Math.Sign(m_familiar.Physics.Velocity.X) * 64, 0), "solid") != null 
                    || child.Position.Y - m_familiar.Position.Y < -64)
                {
                    // The obstacle probe looks 64 ahead in the direction of travel for solid
                    // objects. A hit there, or a goal more than 64 above, gives the 500 jump;
                    // otherwise the familiar makes a 180 hop. Either way it bounces on every
                    // grounded Update.
                    m_familiar.Physics.ApplyImpulse(Axis2D.Y, -m_jumpImpulse);
                }
                else
                {
                    m_familiar.Physics.ApplyImpulse(Axis2D.Y, -m_hopImpulse);
                }
            }

        }
    }
}
