/*
 * Keeps the bird familiar hovering above the player child and lets it attack once shortly after
 * entering. Enter starts a 0.2 second countdown and tilts the sprite. When the countdown ends, the
 * nearest living enemy within SightDistance is passed to the familiar's Attack. While a child
 * exists, each Update pushes the bird toward a point 64 above the child, using per-axis dead zones
 * and speed caps, and then applies air friction.
 */
using System;
using Dad;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.bird
{
    public class PlayerFamiliarBirdStateFollow : PlayerFamiliarBirdState
    {
        private float m_attackTimer;

        private float m_attackFrequency = 0.2f;

        public Vector2 FollowAccel = new Vector2(800, 600);

        public Vector2 FollowMaxSpeed = new Vector2(400, 300);

        public Vector2 AirFriction = new Vector2(200, 150);

        public PlayerFamiliarBirdStateFollow(PlayerFamiliarBird _familiar) : base(_familiar, PlayerFamiliarBirdStateName.Follow)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // The countdown is restarted only here, so it fires once for each entry into this
            // state.
            m_attackTimer = m_attackFrequency;
            m_familiar.ChildSprite.Rotation = DadMath.ToRadians(45);
        }

        /// <summary>
        /// Scans objects tagged Enemy and keeps the closest living one within SightDistance.
        /// Because the test is &lt;=, a later enemy at an equal distance wins. Returns null if no
        /// enemy is in range.
        /// </summary>
        private Enemy FindNearestEnemy()
        {
            var dist = float.MaxValue;
            Enemy nearestEnemy = null;

            var enemies = m_familiar.Scene.FindAllGameObjects("Enemy");
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] is Enemy)
                {
                    var enemy = (Enemy) enemies[i];
                    if (enemy.Alive)
                    {
                        var checkDist = Vector2.Distance(m_familiar.Position, enemy.Position);
                        if (checkDist <= m_familiar.SightDistance)
                        {
                            if (checkDist <= dist)
                            {
                                nearestEnemy = enemy;
                                dist = checkDist;
                            }
                        }
                    }
                }
            }

            return nearestEnemy;
        }

        public override void Update()
        {
            base.Update();

            //Attack nearest enemy
            if (m_attackTimer > 0)
            {
                m_attackTimer -= Time.DeltaTime;
                if (m_attackTimer <= 0)
                {
                    var close_enemy = FindNearestEnemy();
                    if(close_enemy != null)
                    {
                        m_familiar.Attack(close_enemy);
                    }
                }
            }

            var child = m_familiar.Child;
            if (child != null)
            {

                //Follow child
                var goal = child.Position + new Vector2(0, -64) - m_familiar.Position;
                // The normalised vector scales the vertical force, so Y pushes harder when the
                // goal lies mostly above or below; the zero check avoids normalising a zero
                // vector. For example, an offset of (100, -40) gives about (0.93, -0.37), so Y is
                // pushed at about -223 until the speed reaches -111.
                var goal_norm = goal;
                if (goal_norm != Vector2.Zero)
                    goal_norm.Normalize();

                var x_sign = Math.Sign(goal_norm.X);
                // Horizontal pursuit uses only the sign: it applies the full 800 force up to a
                // speed of 400, and only when the goal is more than 64 away, which leaves a dead
                // zone around it.
                if (Math.Abs(goal.X) > 64)
                {
                    m_familiar.Physics.ApplyForceUntil(Axis2D.X, x_sign * FollowAccel.X, x_sign * FollowMaxSpeed.X);
                }
                if (Math.Abs(goal.Y) > 32)
                {
                    m_familiar.Physics.ApplyForceUntil(Axis2D.Y, goal_norm.Y * FollowAccel.Y, goal_norm.Y * FollowMaxSpeed.Y);
                }

                m_familiar.SetFlippage(x_sign);

                // Clears the 45-degree tilt from Enter once the bird is following.
                m_familiar.ChildSprite.Rotation = 0;
                m_familiar.Physics.ApplyFriction(Axis2D.X, AirFriction.X);
                m_familiar.Physics.ApplyFriction(Axis2D.Y, AirFriction.Y);

            }
            
        }

        public override Dad.components.State CheckStateChange()
        {
            return base.CheckStateChange();
        }

        
    }
}
