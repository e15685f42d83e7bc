/*
 * Attack state for the EggChef that drops a run of eggs while drifting at half fly speed.
 * Animation end events drive the cycle. When "shoot" ends, Shoot plays "recoil" and spawns an egg.
 * When "recoil" ends, the shot is counted and the state either replays "shoot" or flags exit.
 * CheckStateChange then resets the shoot delay and returns to Fly.
 */
using System;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using Dad;
using Dad.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggchef.states
{
	public class EnemyEggChefStateShoot : EnemyEggChefState
	{
		bool m_exit;
		int m_flyDir;
		int m_shootNum;
		public EnemyEggChefStateShoot(EnemyEggChef _eggman)
			: base(_eggman, EnemyEggChefStateName.Shoot)
		{
		}

		public override void Enter()
		{
			base.Enter();

			m_eggman.Sprite.PlayAnimation("shoot", true, 0);

			m_exit = false;
			if (m_eggman.Player != null)
			{
				// Math.Sign gives 0 when the player shares the chef's X, and while it stays 0 no
				// horizontal force is applied.
				m_flyDir = Math.Sign(m_eggman.Player.Position.X - m_eggman.Position.X);
			}
			else
			{
				m_flyDir = DadMath.Choose(-1, 1);
			}
			m_shootNum = 0;
		}

		public override void Update()
		{
			base.Update();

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
			m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
			m_eggman.Physics.ApplyForceUntil(Axis2D.X, EnemyEggChef.MoveStats.FlyAccel.X * m_flyDir, EnemyEggChef.MoveStats.FlySpeed.X * 0.5f * m_flyDir);
		}

		public override void AnimationEnd(string _anim)
		{
			base.AnimationEnd(_anim);

			if (_anim == "shoot")
			{
				Shoot();
			}
			else if (_anim == "recoil")
			{
				m_shootNum++;
				// With a ShootNum of 3, exit is flagged when the third recoil ends.
				if (m_shootNum == EnemyEggChef.MoveStats.ShootNum)
				{
					m_exit = true;
				}
				else
				{
					m_eggman.Sprite.PlayAnimation("shoot", true, 0);
				}
				
			}
		}
		
		public void Shoot()
		{
			m_eggman.Sprite.PlayAnimation("recoil", true, 0);
			// Eggs appear half a sprite height below the chef's position.
			EnemyEggChefEgg egg = PoolManager.Spawn<EnemyEggChefEgg>("EnemyEggChefEgg", m_eggman.Position + Vector2.UnitY * m_eggman.Sprite.Height/2);
			// The egg's speed points straight down, and its damage is the first entry of the
			// enemy's Damage table.
			egg.Init(new Vector2(0, EnemyEggChef.MoveStats.ShootSpeed), m_eggman.EnemyData.Damage[0]);
		}
		public override State CheckStateChange()
		{
			if (m_exit)
			{
				m_eggman.ResetShootDelay();
				return m_eggman.GetState((int)EnemyEggChefStateName.Fly);
			}
			return base.CheckStateChange();
		}
	}
}
