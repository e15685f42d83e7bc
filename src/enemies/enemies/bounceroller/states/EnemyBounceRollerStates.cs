// The bounce roller's sitting, rolling and stopping states (its wind-up has a file of its own).
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.bounceroller.states
{
    /// <summary>Sits still until the player is within AttackRange, then winds up.</summary>
    public class EnemyBounceRollerStateIdle : EnemyBounceRollerState
    {
        public EnemyBounceRollerStateIdle(EnemyBounceRoller _roller) : base(_roller, EnemyBounceRollerStateName.Idle)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_roller.Sprite.PlayAnimation("idle");
        }

        /// <summary>
        /// The roller must be on the ground, so one still airborne from its last bounce or from
        /// knockback does not wind up in mid-air.
        /// </summary>
        public override State CheckStateChange()
        {
            if (m_roller.OnGround && m_roller.CheckInRange(m_roller.Player, EnemyBounceRoller.MoveStats.AttackRange))
            {
                return m_roller.GetState(EnemyBounceRollerStateName.StartRoll);
            }
            return base.CheckStateChange();
        }
    }

    /// <summary>
    /// Rolls the way it faces at up to RollSpeed, leaping each time it lands and turning back
    /// at walls; the player it touches is hurt (Damage[0]). Stops after RollTime.
    /// </summary>
    public class EnemyBounceRollerStateRoll : EnemyBounceRollerState
    {
        private float m_timer;
        private int m_dir;

        public EnemyBounceRollerStateRoll(EnemyBounceRoller _roller) : base(_roller, EnemyBounceRollerStateName.Roll)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_timer = EnemyBounceRoller.MoveStats.RollTime;
            // The direction comes from the sprite's facing at entry, so whichever state runs
            // before this one decides the roll direction: flipped means left (-1), otherwise right
            // (1).
            m_dir = m_roller.Sprite.Flippage == SpriteEffects.FlipHorizontally ? -1 : 1;
            m_roller.Sprite.PlayAnimation("roll");
        }

        public override void Update()
        {
            base.Update();

            // This probes one unit ahead in the roll direction. On touching a wall it reverses and
            // refaces before the force below, so that frame's push already goes the new way.
            if (m_roller.HitBox.Collide(new Vector2(m_dir, 0), "solid") != null)
            {
                m_dir = -m_dir;
                m_roller.Sprite.Flippage = m_dir < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }
            m_roller.Physics.ApplyForceUntil(Axis2D.X, EnemyBounceRoller.MoveStats.RollAccel * m_dir, EnemyBounceRoller.MoveStats.RollSpeed * m_dir);

            // The Velocity.Y >= 0 check limits the leap to a landing. A roller already rising is
            // left alone, so the upward speed is set once per landing. For example, a BounceSpeed
            // of 300 sets a Y velocity of -300.
            if (m_roller.OnGround && m_roller.Physics.Velocity.Y >= 0)
            {
                m_roller.Physics.SetVelocityAxis(Axis2D.Y, -EnemyBounceRoller.MoveStats.BounceSpeed);
            }

            // Knockback follows the roll direction, not the player's side. A roller moving left
            // (m_dir -1) throws the player to (-200, -250).
            Collision hit = m_roller.HitBox.Collide("player");
            if (hit != null)
            {
                AttackInstance attack = new EnemyAttackInstance(EnemyAttackName.BounceRollerRoll, EnemyAttackType.Contact, m_roller.HitBox,
                    m_roller.EnemyData.Damage[0], 0f, new KnockBackAbsolute(m_dir * 200, -250), null, false);
                EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attack));
            }
        }

        public override State CheckStateChange()
        {
            // Only this countdown ends the roll. Turning at walls does not restart it.
            m_timer -= Time.DeltaTime;
            if (m_timer <= 0f)
            {
                return m_roller.GetState(EnemyBounceRollerStateName.EndRoll);
            }
            return base.CheckStateChange();
        }
    }

    /// <summary>Uncurls while ground friction slows it; sits again once both are done.</summary>
    public class EnemyBounceRollerStateEndRoll : EnemyBounceRollerState
    {
        private bool m_animComplete;

        public EnemyBounceRollerStateEndRoll(EnemyBounceRoller _roller) : base(_roller, EnemyBounceRollerStateName.EndRoll)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // The same state object is reused for every roll. Without this reset, a later stop
            // would still see the earlier finished flag and sit at once.
            m_animComplete = false;
            m_roller.Sprite.PlayAnimation("endRoll");
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // Only the end of the uncurl animation counts.
            if (_anim == "endRoll")
            {
                m_animComplete = true;
            }
        }

        public override State CheckStateChange()
        {
            // Ground friction from the roller's own Update slows it here. It sits only when the
            // animation is done, it is grounded, and it moves slower than 8 sideways.
            if (m_animComplete && m_roller.OnGround && System.Math.Abs(m_roller.Physics.Velocity.X) < 8f)
            {
                return m_roller.GetState(EnemyBounceRollerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
}
