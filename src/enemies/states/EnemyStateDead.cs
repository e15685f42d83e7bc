// The death every enemy shares: it records the kill, lets the body land, then explodes it.
using Dad;
using DadQuest.src.events;

namespace DadQuest.src.enemies.states
{
    /// <summary>
    /// Entered once an enemy's health is gone. The kill is recorded in its data (so the enemy is
    /// not spawned again) and announced; the body lies for GroundTime once it has landed (or
    /// MaxTime in all) and then explodes, which removes it and drops what its data says.
    /// Subclasses pick the animations for falling and lying.
    /// </summary>
    public class EnemyStateDead : EnemyState
    {
        public float GroundTime = 0.5f;
        public float MaxTime = 3f;

        protected float m_deadTimer;
        protected float m_groundTimer;
        private bool m_exploded;

        public EnemyStateDead(Enemy _enemy) : base(_enemy, (int)EnemyStateName.Dead)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_deadTimer = 0f;
            m_groundTimer = 0f;
            m_exploded = false;

            m_enemy.EnemyData.Alive = false;
            EventManager.FireEvent(new EnemyKilledEvent(EventType.EnemyKilled, m_enemy, false));
        }

        public override void Update()
        {
            base.Update();

            m_deadTimer += Time.DeltaTime;
            if (m_enemy.OnGround)
            {
                m_groundTimer += Time.DeltaTime;
            }

            if (!m_exploded && (m_groundTimer >= GroundTime || m_deadTimer >= MaxTime))
            {
                m_exploded = true;
                m_enemy.Explode();
            }
        }
    }
}
