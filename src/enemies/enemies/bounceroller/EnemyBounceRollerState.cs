// The base of the bounce roller's states.
using System;

namespace DadQuest.src.enemies.enemies.bounceroller
{
    /// <summary>Base for the bounce roller's states: holds the typed enemy and the state name.</summary>
    public class EnemyBounceRollerState : EnemyState
    {
        protected EnemyBounceRoller m_roller;
        protected EnemyBounceRollerStateName m_name;
        public EnemyBounceRollerStateName Name => m_name;

        public EnemyBounceRollerState(EnemyBounceRoller _roller, EnemyBounceRollerStateName _name) : base(_roller, (Int32)_name)
        {
            m_roller = _roller;
            m_name = _name;
        }
    }
}
