/*
 * Patrol state for the EggChild. It flies horizontally between StartPosition ± PatrolRange.X and
 * turns at those edges or when touching a wall. It is also pushed back toward a vertical band
 * around its start height. It never chooses another state itself.
 */
using Dad;
using Dad.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggchild.states
{
	public class EnemyEggChildStateFly : EnemyEggChildState
	{

		protected int m_flyDir;

		// ------------------------------------------------------

		public EnemyEggChildStateFly(EnemyEggChild _eggman)
			: base(_eggman, EnemyEggChildStateName.Fly)
		{
			m_flyDir = DadMath.Choose(-1, 1);
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();

			m_eggman.Sprite.PlayAnimation("fly", false, 0);

			m_eggman.Physics.Gravity = Vector2.Zero;
		}

		public override void Update()
		{
			base.Update();

			// && binds tighter than ||, so an edge turns the enemy only while it moves outward,
			// but touching a wall turns it whatever its velocity.
			if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyEggChild.MoveStats.PatrolRange.X && m_eggman.Physics.Velocity.X > 0
				|| m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null)
			{
				m_flyDir = -1;
				m_eggman.Sprite.Flippage = SpriteEffects.FlipHorizontally;
			}
			if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyEggChild.MoveStats.PatrolRange.X && m_eggman.Physics.Velocity.X < 0
				|| m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null)
			{
				m_flyDir = 1;
				m_eggman.Sprite.Flippage = SpriteEffects.None;
			}
			m_eggman.Physics.ApplyForceUntil(Axis2D.X, EnemyEggChild.MoveStats.FlyAccel.X * m_flyDir, EnemyEggChild.MoveStats.FlySpeed.X * m_flyDir);

			// The band is half PatrolRange.Y above and below the start; Y grows downward, so being
			// above the band pushes down.
			if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyEggChild.MoveStats.PatrolRange.Y / 2)
			{
				m_eggman.Physics.ApplyForceUntil(Axis2D.Y, EnemyEggChild.MoveStats.FlyAccel.Y, EnemyEggChild.MoveStats.FlySpeed.Y);
			}
			else if (m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyEggChild.MoveStats.PatrolRange.Y / 2)
			{
				m_eggman.Physics.ApplyForceUntil(Axis2D.Y, -EnemyEggChild.MoveStats.FlyAccel.Y, -EnemyEggChild.MoveStats.FlySpeed.Y);
			}

			// Facing follows the sign of the velocity, so after a turn it changes only once the
			// velocity crosses zero.
			m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
		}

		public override State CheckStateChange()
		{
			return base.CheckStateChange();
		}
	}
}
