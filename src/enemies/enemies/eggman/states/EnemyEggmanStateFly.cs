/*
 * Patrol-and-chase flight for the eggman. Each update it picks a horizontal direction: toward the
 * player when the player is inside the patrol box and within FollowRangeX, then reversed at a
 * patrol edge or a solid wall. It then drives X by that direction. Vertically it only pushes when
 * the enemy leaves a band around StartPosition.Y. CheckStateChange switches to Shoot when canShoot
 * is set and the player is within AttackRangeX.
 */
using System;
using DadQuest.src.components;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggman;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace DadQuest.src.enemies.enemies.eggman.states {
    public class EnemyEggmanStateFly : EnemyEggmanState{

        protected int m_flyDir;

        public EnemyEggmanStateFly(EnemyEggman _eggman) : 
            base(_eggman, EnemyEggmanStateName.Fly){
            // The starting direction is random. With 0, the enemy gets no horizontal push until
            // the player comes within follow range, because the reversal checks below only act
            // while X velocity is nonzero.
            m_flyDir = Dad.DadMath.Choose(-1, 0, 1);
        }

        public override void Enter(){
            base.Enter();
            m_eggman.Sprite.PlayAnimation("fly", false);
            m_eggman.Physics.Gravity = Vector2.Zero;
        }

        public override void Update(){
            base.Update();

            // The box spans StartPosition ± PatrolRange on each axis. With StartPosition.X 100 and
            // PatrolRange.X 80, it runs from X 20 to 180.
            var patrolRect = new System.Drawing.RectangleF(m_eggman.StartPosition.X - EnemyEggman.MoveStats.PatrolRange.X,
                m_eggman.StartPosition.Y - EnemyEggman.MoveStats.PatrolRange.Y, EnemyEggman.MoveStats.PatrolRange.X * 2, EnemyEggman.MoveStats.PatrolRange.Y * 2);

            if (m_eggman.Player != null && m_eggman.Player.Position.X > patrolRect.Left && m_eggman.Player.Position.X < patrolRect.Right &&
                Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggman.MoveStats.FollowRangeX){
                if (m_eggman.Player.Position.X < m_eggman.Position.X){
                    m_flyDir = -1;
                }
                else {
                    m_flyDir = 1;
                }
            }

            // These reversals run after the chase check, so a patrol edge or wall overrides
            // chasing in the same frame. They test the current velocity sign, not m_flyDir.
            if (m_eggman.Physics.Velocity.X > 0) {
                if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyEggman.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null){
                    m_flyDir = -1;
                }
            }

            if (m_eggman.Physics.Velocity.X < 0) {
                if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyEggman.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null){
                    m_flyDir = 1;
                }
            }

            m_eggman.Physics.ApplyForceUntil(Axis2D.X, EnemyEggman.MoveStats.FlyAccel.X * m_flyDir, EnemyEggman.MoveStats.FlySpeed.X * m_flyDir, .0001f);
            // With StartPosition.Y 200 and PatrolRange.Y 40, the band is 180 to 220. Above it the
            // push is downward (positive Y), below it the push is upward, and inside it no
            // vertical force is applied.
            if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyEggman.MoveStats.PatrolRange.Y / 2) {
                m_eggman.Physics.ApplyForceUntil(Axis2D.Y, EnemyEggman.MoveStats.FlyAccel.Y, EnemyEggman.MoveStats.FlySpeed.Y, .0001f);
            }
            else if(m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyEggman.MoveStats.PatrolRange.Y / 2) {
                m_eggman.Physics.ApplyForceUntil(Axis2D.Y, -EnemyEggman.MoveStats.FlyAccel.Y, -EnemyEggman.MoveStats.FlySpeed.Y, .0001f);
            }

            /****************
             * Animation
             ***************/
            m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override State CheckStateChange(){
            if (m_eggman.canShoot && m_eggman.Player != null && Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggman.MoveStats.AttackRangeX){
                return m_eggman.GetState((int)EnemyEggmanStateName.Shoot);
            }

            return base.CheckStateChange();
        }
    }
}
