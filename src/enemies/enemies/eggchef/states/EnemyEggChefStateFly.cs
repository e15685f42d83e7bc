/*
 * Patrol state for the EggChef. It flies back and forth within a box around StartPosition and
 * turns toward a nearby player inside that box. It switches to the shoot state when canShoot is
 * set and the player is horizontally close. Gravity is cleared on entry, so only the forces
 * applied here move it.
 */
using System;
using System.Drawing;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using Dad;
using Dad.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggchef.states
{
	public class EnemyEggChefStateFly : EnemyEggChefState
	{
		protected int m_flyDir;

		public EnemyEggChefStateFly(EnemyEggChef _eggman)
			: base(_eggman, EnemyEggChefStateName.Fly)
		{
			// Chosen once per state instance, so the direction carries over between visits to this
			// state.
			m_flyDir = DadMath.Choose(1, -1);
		}

		public override void Enter()
		{
			base.Enter();

			m_eggman.Sprite.PlayAnimation("fly", false, 0);

			m_eggman.Physics.Gravity = Vector2.Zero;
		}

		public override void Update()
		{
			base.Update();

			// Box centred on StartPosition and twice PatrolRange in each axis; with start X 500
			// and PatrolRange.X 100 it spans 400 to 600.
			RectangleF patrolRect =
				new RectangleF(m_eggman.StartPosition.X - EnemyEggChef.MoveStats.PatrolRange.X, m_eggman.StartPosition.Y - EnemyEggChef.MoveStats.PatrolRange.Y, EnemyEggChef.MoveStats.PatrolRange.X * 2, EnemyEggChef.MoveStats.PatrolRange.Y * 2);

			if (m_eggman.Player != null)
			{
				if (m_eggman.Player.Position.X > patrolRect.Left && m_eggman.Player.Position.X < patrolRect.Right)
				{
					// Following applies only within FollowRangeX; beyond it the current direction
					// is kept.
					if (m_eggman.Player.Position.X < m_eggman.Position.X && Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggChef.MoveStats.FollowRangeX)
					{
						m_flyDir = -1;
					}
					else if (Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggChef.MoveStats.FollowRangeX)
					{
						m_flyDir = 1;
					}
				}
			}
			// The edge and wall checks run after the player check, so they override following when
			// the chef moves outward.
			if (m_eggman.Physics.Velocity.X > 0)
			{
				if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyEggChef.MoveStats.PatrolRange.X
								|| m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null)
				{
					m_flyDir = -1;
				}
			}
			if (m_eggman.Physics.Velocity.X < 0)
			{
				if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyEggChef.MoveStats.PatrolRange.X
				|| m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null)
				{
					m_flyDir = 1;
				}
			}
			m_eggman.Physics.ApplyForceUntil(Axis2D.X, EnemyEggChef.MoveStats.FlyAccel.X * m_flyDir, EnemyEggChef.MoveStats.FlySpeed.X * m_flyDir);

			// The vertical band is only half PatrolRange.Y each way; since Y grows downward, being
			// above the band pushes down and being below it pushes up.
			if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyEggChef.MoveStats.PatrolRange.Y / 2)
			{
				m_eggman.Physics.ApplyForceUntil(Axis2D.Y, EnemyEggChef.MoveStats.FlyAccel.Y, EnemyEggChef.MoveStats.FlySpeed.Y);
			}
			else if (m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyEggChef.MoveStats.PatrolRange.Y / 2)
			{
				m_eggman.Physics.ApplyForceUntil(Axis2D.Y, -EnemyEggChef.MoveStats.FlyAccel.Y, -EnemyEggChef.MoveStats.FlySpeed.Y);
			}

			m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
		}

		public override State CheckStateChange()
		{
			if (m_eggman.canShoot && m_eggman.Player != null && Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggChef.MoveStats.AttackRangeX)
			{
				return m_eggman.GetState((int)EnemyEggChefStateName.Shoot);
			}
			return base.CheckStateChange();
		}
	}
}
