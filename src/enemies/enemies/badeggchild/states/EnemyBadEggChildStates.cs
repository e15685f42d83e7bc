// The Bad Egg child's states: flying home, circling its parent, diving at the player, flying back,
// and its hit, stun and death.
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies.states;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.badeggchild.states
{
    /// <summary>
    /// Base for the child's flying states: vertical damping, and touching the child hurts the
    /// player (Damage[0]).
    /// </summary>
    public class EnemyBadEggChildState : EnemyState
    {
        protected EnemyBadEggChild m_child;
        protected EnemyBadEggChildStateName m_name;
        public EnemyBadEggChildStateName Name => m_name;

        public EnemyBadEggChildState(EnemyBadEggChild _child, EnemyBadEggChildStateName _name) : base(_child, (int)_name)
        {
            m_child = _child;
            m_name = _name;
        }

        public override void Update()
        {
            base.Update();

            m_child.Physics.ApplyFriction(Axis2D.Y, 300f);

            Collision hit = m_child.HitBox.Collide("player");
            if (hit != null)
            {
                AttackInstance attack = new EnemyAttackInstance(EnemyAttackName.BadEggChildContact, EnemyAttackType.Contact, m_child.HitBox,
                    m_child.EnemyData.Damage[0], 0f, new KnockBackAbsolute(hit.Collider.WorldPos.X > m_child.Position.X ? 120 : -120, -200), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attack));
            }
        }

        /// <summary>Pushes toward the point at FlyAccel, up to FlySpeed on each axis.</summary>
        protected void FlyTowards(Vector2 _target, float _speedScale = 1f)
        {
            Vector2 diff = _target - m_child.Position;
            int dirX = Math.Abs(diff.X) < 4f ? 0 : Math.Sign(diff.X);
            int dirY = Math.Abs(diff.Y) < 4f ? 0 : Math.Sign(diff.Y);
            m_child.Physics.ApplyForceUntil(Axis2D.X, EnemyBadEggChild.MoveStats.FlyAccel.X * dirX, EnemyBadEggChild.MoveStats.FlySpeed.X * _speedScale * dirX);
            m_child.Physics.ApplyForceUntil(Axis2D.Y, EnemyBadEggChild.MoveStats.FlyAccel.Y * dirY, EnemyBadEggChild.MoveStats.FlySpeed.Y * _speedScale * dirY);
            m_child.Sprite.Flippage = m_child.Physics.Velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        /// <summary>True when the player is close enough and the wait between dives is over.</summary>
        protected bool ShouldAttack()
        {
            return m_child.CanAttack && m_child.Player != null &&
                Vector2.Distance(m_child.Player.Position, m_child.Position) < EnemyBadEggChild.MoveStats.AttackRange;
        }
    }

    /// <summary>
    /// The default state. With a parent the child flies to its place on the circle and then
    /// circles; alone it patrols within PatrolRange of its start and dives when it may.
    /// </summary>
    public class EnemyBadEggChildStateFly : EnemyBadEggChildState
    {
        private int m_flyDir;

        public EnemyBadEggChildStateFly(EnemyBadEggChild _child) : base(_child, EnemyBadEggChildStateName.Fly)
        {
            m_flyDir = DadMath.Choose(-1, 1);
        }

        public override void Enter()
        {
            base.Enter();
            m_child.Sprite.PlayAnimation("fly");
            m_child.Physics.Gravity = Vector2.Zero;
        }

        public override void Update()
        {
            base.Update();

            if (m_child.Parent != null)
            {
                FlyTowards(m_child.HomePosition);
                return;
            }

            Vector2 range = EnemyBadEggChild.MoveStats.PatrolRange;
            if ((m_child.Position.X > m_child.StartPosition.X + range.X && m_child.Physics.Velocity.X > 0) || m_child.HitBox.Collide(Vector2.UnitX, "solid") != null)
            {
                m_flyDir = -1;
            }
            else if ((m_child.Position.X < m_child.StartPosition.X - range.X && m_child.Physics.Velocity.X < 0) || m_child.HitBox.Collide(-Vector2.UnitX, "solid") != null)
            {
                m_flyDir = 1;
            }
            FlyTowards(new Vector2(m_child.Position.X + m_flyDir * 64f, m_child.StartPosition.Y));
        }

        public override State CheckStateChange()
        {
            if (m_child.Parent != null && Vector2.Distance(m_child.HomePosition, m_child.Position) < 16f)
            {
                return m_child.GetState((int)EnemyBadEggChildStateName.Orbit);
            }
            if (m_child.Parent == null && ShouldAttack())
            {
                return m_child.GetState((int)EnemyBadEggChildStateName.Shoot);
            }
            return base.CheckStateChange();
        }
    }

    /// <summary>Keeps to its turning place around the parent until it may dive at the player.</summary>
    public class EnemyBadEggChildStateOrbit : EnemyBadEggChildState
    {
        public EnemyBadEggChildStateOrbit(EnemyBadEggChild _child) : base(_child, EnemyBadEggChildStateName.Orbit)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_child.Sprite.PlayAnimation("fly");
            m_child.Physics.Gravity = Vector2.Zero;
        }

        public override void Update()
        {
            base.Update();
            if (m_child.Parent != null)
            {
                // Following the moving place closely: a short step toward it each frame.
                m_child.Physics.ZeroVelocity();
                m_child.Position = Vector2.Lerp(m_child.Position, m_child.HomePosition, 0.25f);
            }
        }

        public override State CheckStateChange()
        {
            if (m_child.Parent == null)
            {
                return m_child.GetState((int)EnemyBadEggChildStateName.Fly);
            }
            if (ShouldAttack())
            {
                return m_child.GetState((int)EnemyBadEggChildStateName.Shoot);
            }
            return base.CheckStateChange();
        }
    }

    /// <summary>
    /// Dives in a straight line at where the player was when it began, at ShootSpeed for
    /// ShootTime (or until it meets a wall), then flies back.
    /// </summary>
    public class EnemyBadEggChildStateShoot : EnemyBadEggChildState
    {
        private float m_timer;
        private Vector2 m_velocity;

        public EnemyBadEggChildStateShoot(EnemyBadEggChild _child) : base(_child, EnemyBadEggChildStateName.Shoot)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_timer = EnemyBadEggChild.MoveStats.ShootTime;
            m_child.Sprite.PlayAnimation("shoot");
            m_child.Physics.Gravity = Vector2.Zero;

            Vector2 dir = m_child.Player != null ? m_child.Player.Position - m_child.Position : Vector2.UnitY;
            if (dir != Vector2.Zero)
            {
                dir.Normalize();
            }
            m_velocity = dir * EnemyBadEggChild.MoveStats.ShootSpeed;
            m_child.Sprite.Flippage = m_velocity.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override void Update()
        {
            base.Update();
            m_child.Physics.Velocity = m_velocity;
        }

        public override void Exit()
        {
            base.Exit();
            m_child.ResetAttackDelay();
        }

        public override State CheckStateChange()
        {
            m_timer -= Time.DeltaTime;
            if (m_timer <= 0f || m_child.HitBox.Collide(m_velocity * Time.DeltaTime, "solid") != null)
            {
                return m_child.GetState((int)EnemyBadEggChildStateName.Retreat);
            }
            return base.CheckStateChange();
        }
    }

    /// <summary>Flies back home after a dive, then circles again (or patrols when alone).</summary>
    public class EnemyBadEggChildStateRetreat : EnemyBadEggChildState
    {
        public EnemyBadEggChildStateRetreat(EnemyBadEggChild _child) : base(_child, EnemyBadEggChildStateName.Retreat)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_child.Sprite.PlayAnimation("fly");
            m_child.Physics.Gravity = Vector2.Zero;
        }

        public override void Update()
        {
            base.Update();
            FlyTowards(m_child.HomePosition);
        }

        public override State CheckStateChange()
        {
            if (Vector2.Distance(m_child.HomePosition, m_child.Position) < 16f)
            {
                return m_child.GetState((int)(m_child.Parent != null ? EnemyBadEggChildStateName.Orbit : EnemyBadEggChildStateName.Fly));
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyBadEggChildStateHit : EnemyStateHit
    {
        public EnemyBadEggChildStateHit(EnemyBadEggChild _child) : base(_child)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit", true);
            m_enemy.Physics.Gravity = EnemyBadEggChild.MoveStats.FallGravity * 0.2f;
        }
    }

    public class EnemyBadEggChildStateStun : EnemyStateStun
    {
        public EnemyBadEggChildStateStun(EnemyBadEggChild _child) : base(_child)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit", true);
            m_enemy.Physics.Gravity = EnemyBadEggChild.MoveStats.FallGravity;
        }
    }

    /// <summary>
    /// Falls and lies still; a child lies longer than other enemies, since its parent stops to
    /// help while all its children are down, and can be hurt only then.
    /// </summary>
    public class EnemyBadEggChildStateDead : EnemyStateDead
    {
        public EnemyBadEggChildStateDead(EnemyBadEggChild _child) : base(_child)
        {
            GroundTime = 4f;
            MaxTime = 6f;
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("dead", false);
            m_enemy.Physics.Gravity = EnemyBadEggChild.MoveStats.FallGravity;
        }

        public override void Update()
        {
            base.Update();
            if (m_enemy.OnGround)
            {
                m_enemy.Sprite.SetFrame(8);
            }
        }
    }
}
