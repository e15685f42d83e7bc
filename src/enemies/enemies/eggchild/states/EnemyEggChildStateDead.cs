/*
 * Death state for the EggChild: it plays "dead" and turns on fall gravity so the body drops.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.enemies.enemies.eggman.states;
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchild.states
{
	public class EnemyEggChildStateDead : EnemyStateDead
	{
		public EnemyEggChildStateDead(EnemyEggChild _eggman)
			: base(_eggman)
		{
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();
			m_enemy.Sprite.PlayAnimation("dead", false, 0);
			m_enemy.Physics.Gravity = EnemyEggChild.MoveStats.FallGravity;
		}

		public override void Update()
		{
			base.Update();

			if (m_enemy.OnGround)
			{
				// Frame 6 is the last frame of the "dead" animation; it is forced on every update
				// once the body is on the ground.
				m_enemy.Sprite.SetFrame(6);
			}
		}
	}
}
