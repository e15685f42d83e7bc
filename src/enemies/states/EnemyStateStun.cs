// The stun every enemy shares: it stays put for the stun's time, then goes back to its default.
using Dad;
using Dad.components;

namespace DadQuest.src.enemies.states
{
    /// <summary>
    /// Entered when a stunning attack lands; StunTime comes from that attack. When it runs out the
    /// enemy returns to its default state (the dead state if it died meanwhile). Subclasses pick
    /// the animation and the gravity it falls with.
    /// </summary>
    public class EnemyStateStun : EnemyState
    {
        public float StunTime;

        protected float m_stunTimer;

        public EnemyStateStun(Enemy _enemy) : base(_enemy, (int)EnemyStateName.Stun)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_stunTimer = 0f;
        }

        public override State CheckStateChange()
        {
            m_stunTimer += Time.DeltaTime;
            if (m_stunTimer >= StunTime)
            {
                if (!m_enemy.Alive)
                {
                    m_enemy.DefaultState = m_enemy.GetState((int)EnemyStateName.Dead);
                }

                if (m_enemy.DefaultState != null)
                {
                    return m_enemy.DefaultState;
                }
            }

            return base.CheckStateChange();
        }
    }
}
