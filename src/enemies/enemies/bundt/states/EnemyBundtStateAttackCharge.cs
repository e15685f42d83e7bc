// The Bundt's attack: it stops, swells and bursts a cloud of poison around itself.
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    /// <summary>
    /// The Bundt holds still in the air for ChargeTime, then bursts: the player inside its attack
    /// circle takes the burst damage (Damage[1]) and is thrown away from it, and a puff of poison
    /// goes out. After RecoverTime it drops back to its default state.
    /// </summary>
    public class EnemyBundtStateAttackCharge : EnemyBundtState
    {
        public float ChargeTime = 0.6f;
        public float RecoverTime = 0.4f;

        private float m_timer;
        private bool m_burst;

        public EnemyBundtStateAttackCharge(EnemyBundt _bundt) : base(_bundt, EnemyBundtStateName.AttackCharge)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_timer = 0f;
            m_burst = false;
            m_bundt.Physics.Gravity = Vector2.Zero;
            m_bundt.Physics.ZeroVelocity();
            m_bundt.Sprite.PlayAnimation("attackCharge", true);
        }

        public override void Update()
        {
            base.Update();

            m_timer += Time.DeltaTime;
            if (!m_burst && m_timer >= ChargeTime)
            {
                m_burst = true;
                Burst();
            }
        }

        private void Burst()
        {
            m_bundt.Sprite.PlayAnimation("fly");

            CircleCollider burst = m_bundt.GetComponent<CircleCollider>();
            if (burst.Collide("player") != null)
            {
                AttackInstance attack = new EnemyAttackInstance(EnemyAttackName.BundtBurst, EnemyAttackType.Melee, burst,
                    m_bundt.EnemyData.Damage[1], 0f, new KnockBackRelative(300f), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attack));
            }

            for (int i = 0; i < 8; i++)
            {
                float life = 0.4f;
                ParticleInitInfo info = new ParticleInitInfo(life);
                info.StartColor = new Color(89, 92, 210);
                Vector2 dir = DadMath.GetCirclePosition(Vector2.Zero, 1f, i * MathHelper.PiOver4);
                info.SetPhysics(dir * 240f, Vector2.Zero, 0, 0);
                m_bundt.ParticleEmitter.Emit("poison", m_bundt.Position, info);
            }
        }

        public override State CheckStateChange()
        {
            if (m_burst && m_timer >= ChargeTime + RecoverTime)
            {
                return m_bundt.DefaultState;
            }
            return base.CheckStateChange();
        }
    }
}
