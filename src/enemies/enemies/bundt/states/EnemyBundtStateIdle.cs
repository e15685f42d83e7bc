// The Bundt's default state: it waddles about its start until the player comes in range.
using Dad;
using Dad.components;
using DadQuest.src.components;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.bundt.states
{
    /// <summary>
    /// On the ground under normal gravity, the Bundt walks back and forth within PatrolRange of
    /// its start position, turning at the edges and at walls. Once the player is inside its
    /// AttackRange it takes off to hover at them.
    /// </summary>
    public class EnemyBundtStateIdle : EnemyBundtState
    {
        private float m_walkSpeed = 48f;
        private float m_walkAccel = 600f;
        private int m_walkDir;

        public EnemyBundtStateIdle(EnemyBundt _bundt) : base(_bundt, EnemyBundtStateName.Idle)
        {
            m_walkDir = DadMath.Choose(-1, 1);
        }

        public override void Enter()
        {
            base.Enter();
            m_bundt.Physics.Gravity = PhysicsBody.DefaultGravity;
            // Back from an attack it first folds away its wings.
            m_bundt.Sprite.PlayAnimation(m_bundt.StateMachine.PreviousState is EnemyBundtStateAttackCharge ? "endFly" : "walk");
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "endFly")
            {
                m_bundt.Sprite.PlayAnimation("walk");
            }
        }

        public override void Update()
        {
            base.Update();

            if (!m_bundt.OnGround)
            {
                return;
            }

            if ((m_bundt.Position.X > m_bundt.StartPosition.X + m_bundt.PatrolRange && m_bundt.Physics.Velocity.X > 0)
                || m_bundt.HitBox.Collide(Microsoft.Xna.Framework.Vector2.UnitX, "solid") != null)
            {
                m_walkDir = -1;
            }
            else if ((m_bundt.Position.X < m_bundt.StartPosition.X - m_bundt.PatrolRange && m_bundt.Physics.Velocity.X < 0)
                || m_bundt.HitBox.Collide(-Microsoft.Xna.Framework.Vector2.UnitX, "solid") != null)
            {
                m_walkDir = 1;
            }

            m_bundt.Physics.ApplyForceUntil(Axis2D.X, m_walkAccel * m_walkDir, m_walkSpeed * m_walkDir);
            m_bundt.Sprite.Flippage = m_walkDir < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override State CheckStateChange()
        {
            if (m_bundt.CheckInRange(m_bundt.Player, m_bundt.AttackRange))
            {
                return m_bundt.GetState((int)EnemyStateName.Bundt_Attack_Hover);
            }
            return base.CheckStateChange();
        }
    }
}
