/*
 * Base for eggman states: keeps a typed EnemyEggman reference and the state's enum name. Each
 * update it applies vertical friction of 300 so vertical drift settles.
 */
using Dad;
using Dad.components;


namespace DadQuest.src.enemies.enemies.eggman {
    public class EnemyEggmanState : EnemyState {

        protected EnemyEggman m_eggman;
        protected EnemyEggmanStateName m_name;
        public EnemyEggmanStateName Name => m_name;

        public EnemyEggmanState(EnemyEggman _eggman, EnemyEggmanStateName _name) : base(_eggman, (int)_name){
            m_eggman = _eggman;
            m_name = _name;
        }

        public override void Update(){
            base.Update();

            m_eggman.Physics.ApplyFriction(Axis2D.Y, 300f);
        }
    }

}
