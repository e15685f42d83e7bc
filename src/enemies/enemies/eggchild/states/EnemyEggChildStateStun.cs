/*
 * Stun state for the EggChild: it plays "hit" and applies fall gravity, so the stunned flyer
 * drops.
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
	public class EnemyEggChildStateStun : EnemyStateStun
	{

		// ------------------------------------------------------

		public EnemyEggChildStateStun(EnemyEggChild _eggman)
			: base(_eggman)
		{
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();
			m_enemy.Sprite.PlayAnimation("hit", false, 0);
			// Assigned after base.Enter, so it replaces any gravity the base stun state sets.
			m_enemy.Physics.Gravity = EnemyEggChild.MoveStats.FallGravity;
		}
	}
}
