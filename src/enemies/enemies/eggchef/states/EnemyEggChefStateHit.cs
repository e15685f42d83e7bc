/*
 * Hit reaction for the EggChef that plays "hit" and sets a reduced gravity.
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
	public class EnemyEggChefStateHit : EnemyStateHit
	{
		public EnemyEggChefStateHit(EnemyEggChef _eggman)
			: base(_eggman)
		{
		}

		// ------------------------------------------------------

		public override void Enter()
		{
			base.Enter();
			m_enemy.Sprite.PlayAnimation("hit", false, 0);
			// Only a fifth of fall gravity, so a hit chef sinks slowly; a FallGravity of (0, 1000)
			// gives (0, 200).
			m_enemy.Physics.Gravity = EnemyEggChef.MoveStats.FallGravity * 0.2f;
		}
	}
}
