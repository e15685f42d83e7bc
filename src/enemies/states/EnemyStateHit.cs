/*
 * Hit-reaction state for an enemy. Entering saves the physics bounce factor and sets it to 0.75 on
 * both axes, and exiting restores it. After HitTime, the state switches to the enemy's default
 * state, which becomes Dead if the enemy is no longer alive.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.enemies.states
{
    public class EnemyStateHit : EnemyState
    {
        public float HitTime = 0.2f;

        public EnemyStateHit(Enemy _enemy) : base(_enemy, (int)EnemyStateName.Hit)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_hitTimer = 0.0f;

            m_realBounce = m_enemy.Physics.BounceFactor;
            m_enemy.Physics.BounceFactor = new Vector2(0.75f, 0.75f);
        }

        public override void Exit()
        {
            base.Exit();

            m_enemy.Physics.BounceFactor = m_realBounce;
        }
        
        public override State CheckStateChange()
        {
            // The timer only advances while below HitTime, so the switch is returned once, on the
            // frame it crosses; for example, 0.2 seconds at 60 fps is about the twelfth frame.
            if (m_hitTimer < HitTime)
            {
                m_hitTimer += Time.DeltaTime;
                if (m_hitTimer >= HitTime)
                {
                    if (!m_enemy.Alive)
                    {
                        // A dead enemy has its default state changed to Dead, so it goes there
                        // instead of back to its usual state.
                        m_enemy.DefaultState = m_enemy.GetState((int)EnemyStateName.Dead);
                    }

                    if (m_enemy.DefaultState != null)
                    {
                        return m_enemy.DefaultState;
                    }
                }
            }

            return base.CheckStateChange();
        }

        protected float m_hitTimer;
        private Vector2 m_realBounce;
    }
}
