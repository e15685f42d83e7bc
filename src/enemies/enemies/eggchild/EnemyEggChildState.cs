/*
 * Base for EggChild states: it stores the typed owning enemy and state name and applies vertical
 * friction on every update.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchild
{
	public class EnemyEggChildState : EnemyState
	{
		protected EnemyEggChild m_eggman;
		protected EnemyEggChildStateName m_name;

		public EnemyEggChildStateName Name { get { return m_name; } }

		public EnemyEggChildState(EnemyEggChild _eggman, EnemyEggChildStateName _name)
			: base(_eggman, (int)_name)
		{
			m_eggman = _eggman;
			m_name = _name;
		}

		// ------------------------------------------------------

		public override void Update()
		{
			base.Update();

			// Applied after base.Update, so vertical speed decays in each state built on this.
			m_eggman.Physics.ApplyFriction(Axis2D.Y, 300.0f);
		}
	}
}
