/*
 * Base for EggChef states that keeps a typed reference to the owning enemy and its state name, and
 * damps vertical motion on every frame.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchef
{
	public class EnemyEggChefState : EnemyState
	{
		protected EnemyEggChef m_eggman;
		protected EnemyEggChefStateName m_name;

		public EnemyEggChefStateName Name { get { return m_name; } }

		public EnemyEggChefState(EnemyEggChef _eggman, EnemyEggChefStateName _name)
			: base(_eggman, (int)_name)
		{
			m_eggman = _eggman;
			m_name = _name;
		}

		// ------------------------------------------------------

		public override void Update()
		{
			base.Update();

			// Runs after base.Update, so vertical speed bleeds off in every derived state that
			// calls this.
			m_eggman.Physics.ApplyFriction(Axis2D.Y, 300.0f);
		}
	}
}
