/*
 * Death state for the EggChef: it plays "dead" and restores full fall gravity so the body drops.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.enemies.enemies.eggman.states;
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchef.states
{
	public class EnemyEggChefStateDead : EnemyStateDead
	{
		public EnemyEggChefStateDead(EnemyEggChef _eggman)
			: base(_eggman)
		{
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();
			m_enemy.Sprite.PlayAnimation("dead", false, 0);
			m_enemy.Physics.Gravity = EnemyEggChef.MoveStats.FallGravity;
		}

		public override void Update()
		{
			base.Update();

			if (m_enemy.OnGround)
			{
				// Once the body is grounded, frame 23 is forced on every update, holding the
				// landed pose over the animation.
				m_enemy.Sprite.SetFrame(23);
			}
		}
	}
}
