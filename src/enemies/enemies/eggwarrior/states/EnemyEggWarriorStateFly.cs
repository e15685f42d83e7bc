/*
 * Patrol-and-chase flight for the egg warrior. Each update it steers horizontally toward the
 * player when the player is inside the patrol box and within FollowRangeX, reverses at a patrol
 * edge or solid wall, and drives X by that direction. Vertically it only pushes when the warrior
 * leaves a band around StartPosition.Y. It switches to Shoot whenever the player is within
 * AttackRangeX.
 */
using System;
using DadQuest.src.components;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggman;
using DadQuest.src.enemies.enemies.eggwarrior;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace DadQuest.src.enemies.enemies.eggwarrior.states {
    public class EnemyEggWarriorStateFly : EnemyEggWarriorState{

        protected int m_flyDir;

        public EnemyEggWarriorStateFly(EnemyEggWarrior _eggman) : 
            base(_eggman, EnemyEggWarriorStateName.Fly){
            // The starting direction is random. With 0, the warrior gets no horizontal push until
            // the player comes within follow range, since the reversal checks below need nonzero X
            // velocity.
            m_flyDir = Dad.DadMath.Choose(-1, 0, 1);
        }

        public override void Enter(){
            base.Enter();
            m_eggman.Sprite.PlayAnimation("fly", false);
            m_eggman.Physics.Gravity = Vector2.Zero;
        }

        public override void Update(){
            base.Update();

            // The box spans StartPosition ± PatrolRange. With StartPosition.X 100 and
            // PatrolRange.X 80, it runs from X 20 to 180.
            var patrolRect = new System.Drawing.RectangleF(m_eggman.StartPosition.X - EnemyEggWarrior.MoveStats.PatrolRange.X,
                m_eggman.StartPosition.Y - EnemyEggWarrior.MoveStats.PatrolRange.Y, EnemyEggWarrior.MoveStats.PatrolRange.X * 2, EnemyEggWarrior.MoveStats.PatrolRange.Y * 2);

            if (m_eggman.Player != null && m_eggman.Player.Position.X > patrolRect.Left && m_eggman.Player.Position.X < patrolRect.Right &&
                Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggWarrior.MoveStats.FollowRangeX){
                if (m_eggman.Player.Position.X < m_eggman.Position.X){
                    m_flyDir = -1;
                }
                else {
                    m_flyDir = 1;
                }
            }

            // These run after the chase check, so a patrol edge or wall wins over chasing in the
            // same frame. They test the velocity sign, not m_flyDir.
            if (m_eggman.Physics.Velocity.X > 0) {
                if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyEggWarrior.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null){
                    m_flyDir = -1;
                }
            }

            if (m_eggman.Physics.Velocity.X < 0) {
                if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyEggWarrior.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null){
                    m_flyDir = 1;
                }
            }

            m_eggman.Physics.ApplyForceUntil(Axis2D.X, EnemyEggWarrior.MoveStats.FlyAccel.X * m_flyDir, EnemyEggWarrior.MoveStats.FlySpeed.X * m_flyDir, .0001f);

            // With StartPosition.Y 200 and PatrolRange.Y 40, the band is 180 to 220. Above it the
            // push is down, below it the push is up, and inside it no vertical force is applied.
            if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyEggWarrior.MoveStats.PatrolRange.Y / 2) {
                m_eggman.Physics.ApplyForceUntil(Axis2D.Y, EnemyEggWarrior.MoveStats.FlyAccel.Y, EnemyEggWarrior.MoveStats.FlySpeed.Y, .0001f);
            }
            else if(m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyEggWarrior.MoveStats.PatrolRange.Y / 2) {
                m_eggman.Physics.ApplyForceUntil(Axis2D.Y, -EnemyEggWarrior.MoveStats.FlyAccel.Y, -EnemyEggWarrior.MoveStats.FlySpeed.Y, .0001f);
            }

            /****************
             * Animation
             ***************/
            m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override State CheckStateChange(){
            // No cooldown is checked here, so the warrior re-enters Shoot as soon as it returns to
            // Fly with the player still in range.
            if (m_eggman.Player != null && Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggWarrior.MoveStats.AttackRangeX){
                return m_eggman.GetState((int)EnemyEggWarriorStateName.Shoot);
            }

            return base.CheckStateChange();
        }
    }
}
