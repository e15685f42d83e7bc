/*
 * Base enemy state: keeps the owning enemy and an integer state name, and offers an empty
 * animation-end hook to override.
 */
using Dad.components;

namespace DadQuest.src.enemies
{
    public class EnemyState : State
    {
        protected Enemy m_enemy;
        protected int m_stateName;
        public int StateName => m_stateName;

        public EnemyState(Enemy _enemy, int _name)
        {
            m_enemy = _enemy;
            m_stateName = _name;
        }

        public virtual void     AnimationEnd(string _anim) { }
    }
}
