/*
 * Base for egg-dad states: keeps a typed reference to the owning EnemyEggDad and the state's enum
 * name, which is passed to EnemyState as an int id.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggdad;


namespace DadQuest.src.enemies.enemies.eggdad {
    public class EnemyEggDadState : EnemyState {

        protected EnemyEggDad m_eggdad;
        protected EnemyEggDadStateName m_name;
        public EnemyEggDadStateName Name => m_name;

        public EnemyEggDadState(EnemyEggDad _eggman, EnemyEggDadStateName _name) : base(_eggman, (int)_name){
            m_eggdad = _eggman;
            m_name = _name;
        }
    }

}
