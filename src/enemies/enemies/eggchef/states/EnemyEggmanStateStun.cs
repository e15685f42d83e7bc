/*
 * Stun state for the EggChef: it plays "hit" and applies full fall gravity, unlike the hit state's
 * reduced fifth.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;
using DadQuest.src.events;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchef.states
{
	public class EnemyEggmanStateStun : EnemyStateStun
	{

		// ------------------------------------------------------

		public EnemyEggmanStateStun(EnemyEggChef _eggman)
			: base(_eggman)
		{
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();
			m_enemy.Sprite.PlayAnimation("hit", false, 0);
			// Set after base.Enter, so this value replaces any gravity the base state assigns on
			// entry.
			m_enemy.Physics.Gravity = EnemyEggChef.MoveStats.FallGravity;
		}
	}
}
