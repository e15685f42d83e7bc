/*
 * Base for the armor pig's states: it keeps a typed pig reference and the state name, whose
 * integer value is the state id.
 */
using System;

namespace DadQuest.src.enemies.enemies.armorpig
{
    public class EnemyArmorPigState : EnemyState
    {
        protected EnemyArmorPig m_pig;
        protected EnemyArmorPigStateName m_name;
        public EnemyArmorPigStateName Name { get => m_name; }

        public EnemyArmorPigState(EnemyArmorPig _pig, EnemyArmorPigStateName _name) : base(_pig, (Int32)_name)
        {
            m_pig = _pig;
            m_name = _name;
        }
    }
}
