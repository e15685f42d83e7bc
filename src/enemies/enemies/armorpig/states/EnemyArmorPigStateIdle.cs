/*
 * Each class is one state of the armor pig's state machine. Idle alternates between walking and
 * standing, and turns to RunPrepare when the player is ahead and in range, or to Headbutt when the
 * player touches the headbutt trigger. Headbutt and Block lead into RunPrepare, which repeats its
 * wind-up animation until a timer elapses and then hands the facing to Run. Run charges with
 * contact damage and camera shakes until its timer ends or a wall comes within stopping distance.
 * RunStop then returns to Idle once the pig is nearly still. Hit makes RunPrepare the default
 * state, and Dead swaps its animation on landing.
 */
using Dad.components;
using DadQuest.src.enemies.states;
using DadQuest.src.player.attack;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.enemies.enemies.armorpig.states
{
    public class EnemyArmorPigStateIdle : EnemyArmorPigState
    {
        /// <summary>
        /// Seconds until the next switch between walking and standing, re-rolled between 1 and 2
        /// seconds each time it runs out.
        /// </summary>
        private float m_walkTimer;
        private Int32 m_walkDir;
        /// <summary>
        /// Facing as +1 or -1, taken from the sprite flip each Update. CheckStateChange uses it to
        /// require the player to be in front.
        /// </summary>
        private Int32 m_hDir;

        private float m_walkTime1 = 1f;
        private float m_walkTime2 = 2f;
        private float m_walkSpeed = 72f;
        private float m_walkAccel = 2000f;

        public EnemyArmorPigStateIdle(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.Idle)
        {
        }

        public override void Enter()
        {
            base.Enter();

            m_pig.Sprite.PlayAnimation("idle");
            m_pig.Physics.ZeroVelocity();

            m_walkDir = 0;
            m_walkTimer = Dad.DadMath.RandomRange(m_walkTime1, m_walkTime2);
            // Idle registers itself as the default, so states that fall back to DefaultState land
            // here until Hit changes it.
            m_pig.DefaultState = this;
        }

        public override void Update()
        {
            base.Update();
            if (m_walkTimer > 0f)
            {
                m_walkTimer -= Dad.Time.DeltaTime;
                if (m_walkTimer <= 0f)
                {
                    m_walkTimer = Dad.DadMath.RandomRange(m_walkTime1, m_walkTime2);
                    // Walls take priority. A solid within 32 px to the left forces walking right,
                    // and one to the right forces walking left. Because left is checked first, a
                    // pig with walls on both sides walks right.
                    if (m_pig.HitBox.Collide(new Vector2(-32f, 0f), "solid") != null)
                    {
                        m_walkDir = 1;
                    }
                    else if (m_pig.HitBox.Collide(new Vector2(32f, 0f), "solid") != null)
                    {
                        m_walkDir = -1;
                    }
                    else
                    {
                        // In open ground the pig alternates. From standing it picks a random side,
                        // and from walking it stops, so walk and stand spells alternate, each
                        // lasting 1 to 2 seconds.
                        m_walkDir = m_walkDir == 0 ? Dad.DadMath.Choose(-1, 1) : 0;
                    }

                    if (m_walkDir != 0)
                    {
                        m_pig.Sprite.Flippage = m_walkDir == -1 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                        m_pig.Sprite.PlayAnimation("walk");
                    }
                    else
                    {
                        m_pig.Sprite.PlayAnimation("idle");
                    }
                }
            }

            if (m_walkDir != 0)
            {
                m_pig.Physics.ApplyForceUntil(Dad.Axis2D.X, m_walkAccel * m_walkDir, m_walkSpeed * m_walkDir, 0.0001f);
            }
            // Facing is read from the sprite, so a flip made by CheckStateChange on an earlier
            // frame also counts.
            m_hDir = m_pig.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally ? -1 : 1;
        }

        public override State CheckStateChange()
        {
            // A charge needs four things: the player within AttackRange on both axes, on the
            // facing side, and no solid 32 px ahead. Math.Sign gives 0 for a player exactly level
            // in X, so that case never matches.
            Dad.GameObject player = m_pig.Scene.GetInstance("player");
            if (player != null)
            {
                Vector2 diff = player.Position - m_pig.Position;
                if (Math.Abs(diff.X) < EnemyArmorPig.MoveStats.AttackRange.X)
                {
                    if (Math.Abs(diff.Y) < EnemyArmorPig.MoveStats.AttackRange.Y)
                    {
                        if (Math.Sign(diff.X) == m_hDir)
                        {
                            if (m_pig.HitBox.Collide(new Vector2(m_hDir * 32, 0), m_pig.Physics.SolidLayer) == null)
                            {
                                m_pig.Sprite.Flippage = player.Position.X < m_pig.Position.X ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                                return m_pig.GetState((Int32)EnemyArmorPigStateName.RunPrepare);
                            }
                        }
                    }
                }
            }
            // Close-range fallback: if the headbutt trigger touches a hittable player, the pig
            // turns toward the player and headbutts.
            var hit = m_pig.HeadbuttTrigger.Collide("player");
            if (hit != null && PlayerManager.Player.CanHit())
            {
                m_pig.Sprite.Flippage = hit.Collider.GameObject.Position.X < m_pig.Position.X ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                return m_pig.GetState((Int32)EnemyArmorPigStateName.Headbutt);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateHeadbutt : EnemyArmorPigState
    {
        private bool m_exit;

        public EnemyArmorPigStateHeadbutt(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.Headbutt)
        {
        }

        public override void Enter()
        {
            base.Enter();

            m_exit = false;
            m_pig.Physics.ZeroVelocity();
            m_pig.Sprite.PlayAnimation("headbutt");

            // Damage is sent only if the body hitbox overlaps the player at entry. The attack goes
            // out as an event with Damage[0], knockback X signed by facing, and 0.3 passed to the
            // knockdown.
            if (m_pig.HitBox.Collide("player") != null)
            {
                Int32 hDir = m_pig.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally ? -1 : 1;
                Vector2 playerKnockback = new Vector2(EnemyArmorPig.MoveStats.HeadbuttKnockback.X * hDir, EnemyArmorPig.MoveStats.HeadbuttKnockback.Y);
                AttackInstance attackInst = new EnemyAttackInstance(EnemyAttackName.ArmorPigHeadbutt, EnemyAttackType.Melee, m_pig.HitBox, m_enemy.EnemyData.Damage[0], 0.0f, new KnockBackKnockDown(playerKnockback, 0.3f), null);
                Dad.EventManager.FireEvent(new src.events.AttackEvent(src.events.EventType.EnemyAttack, attackInst));
            }
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // The end of any animation finishes the headbutt.
            m_exit = true;
        }

        public override State CheckStateChange()
        {
            if (m_exit)
            {
                Int32 hDir = m_pig.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally ? -1 : 1;
                // Charges next if 32 px ahead is clear, and otherwise goes back to Idle.
                if (m_pig.HitBox.Collide(new Vector2(hDir * 32, 0), m_pig.Physics.SolidLayer) == null)
                {
                    return m_pig.GetState((Int32)EnemyArmorPigStateName.RunPrepare);
                }

                return m_pig.GetState((Int32)EnemyArmorPigStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateRunPrepare : EnemyArmorPigState
    {
        private bool m_exit;
        private bool m_canExit;

        private float m_timer;
        private Int32 m_hDir;

        public EnemyArmorPigStateRunPrepare(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.RunPrepare)
        {
        }
        public override void Enter()
        {
            base.Enter();

            // The wind-up repeats "runPrepare" until RunPrepareDuration has passed, then waits for
            // the current loop to finish. With a 0.5 s duration and a 0.3 s loop, the first loop
            // ends early and replays, and the second ends at 0.6 s and exits.
            m_timer = EnemyArmorPig.MoveStats.RunPrepareDuration;
            m_exit = false;
            m_canExit = false;
            m_pig.Physics.ZeroVelocity();
            m_pig.Sprite.PlayAnimation("runPrepare");

            Vector2 playerPos = PlayerManager.Player.Position;
            // Direction is fixed once, at entry, from PlayerManager.Player.
            m_hDir = playerPos.X < m_pig.Position.X ? -1 : 1;
            m_pig.Sprite.Flippage = m_hDir == -1 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);

            if (!m_canExit)
            {
                m_pig.Sprite.PlayAnimation("runPrepare", true);
            }
            else
            {
                m_exit = true;
            }
        }

        public override State CheckStateChange()
        {
            m_timer -= Dad.Time.DeltaTime;
            if (m_timer <= 0f)
            {
                m_canExit = true;
            }
            if (m_exit)
            {
                // The cast relies on the Run id resolving to an EnemyArmorPigStateRun. HDir is set
                // before returning so Run's Update drives in that direction.
                EnemyArmorPigStateRun runState = (EnemyArmorPigStateRun)(m_pig.GetState((Int32)EnemyArmorPigStateName.Run));
                runState.HDir = m_hDir;
                return runState;
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateRun : EnemyArmorPigState
    {
        private Single m_runTimer;
        private Int32 m_hDir;

        public Int32 HDir { get => m_hDir; set => m_hDir = value; }

        public EnemyArmorPigStateRun(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.Run)
        {
            // Attached once for the lifetime of this state object. The handler filters by
            // animation name, so it acts only during "run".
            _pig.Sprite.FrameChanged += Sprite_FrameChanged;
        }

        private void Sprite_FrameChanged(string _anim, uint _animFrame)
        {
            if (_anim == "run")
            {
                // Fires a camera shake on frames 1 and 3 of "run", twice per loop.
                if (_animFrame == 1 || _animFrame == 3)
                {
                    CameraManager.FireShake(new Dad.CameraShake(0.2f, new Vector2(2f, 0f)));
                }
            }
        }

        public override void Enter()
        {
            base.Enter();

            m_runTimer = EnemyArmorPig.MoveStats.RunDuration;
            m_pig.Sprite.PlayAnimation("run");
        }

        public override void Update()
        {
            base.Update();
            m_pig.Physics.ApplyForceUntil(Dad.Axis2D.X, EnemyArmorPig.MoveStats.RunAccel * m_hDir, EnemyArmorPig.MoveStats.RunMaxSpeed * m_hDir, 0.0001f);

            // Fires on every Update in which the hitbox overlaps the player, using Damage[1],
            // knockback X signed by sprite facing, and 0.5 passed to the knockdown.
            if (m_pig.HitBox.Collide("player") != null)
            {
                Int32 hDir = m_pig.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally ? -1 : 1;
                Vector2 playerKnockback = new Vector2(EnemyArmorPig.MoveStats.RunKnockback.X * hDir, EnemyArmorPig.MoveStats.RunKnockback.Y);
                AttackInstance attackInst = new EnemyAttackInstance(EnemyAttackName.ArmorPigCharge, EnemyAttackType.Melee, m_pig.HitBox, m_enemy.EnemyData.Damage[1], 0.0f, new KnockBackKnockDown(playerKnockback, 0.5f),null);
                Dad.EventManager.FireEvent(new src.events.AttackEvent(src.events.EventType.EnemyAttack, attackInst));
            }
        }

        public override State CheckStateChange()
        {
            if (m_runTimer > 0f)
            {
                m_runTimer -= Dad.Time.DeltaTime;
                if (m_runTimer <= 0f)
                {
                    return m_pig.GetState((Int32)EnemyArmorPigStateName.RunStop);
                }
            }

            // Looks ahead for walls using the stopping distance under constant deceleration:
            // stopTime = v / FrictionGround and dist = v * stopTime / 2. With v = 300 and
            // FrictionGround 1500, stopTime is 0.2 s and dist is 30 px. When moving left both
            // factors are negative, so dist stays positive and m_hDir supplies the sign.
            float stopTime = m_pig.Physics.Velocity.X / EnemyArmorPig.MoveStats.FrictionGround;
            float dist = m_pig.Physics.Velocity.X * 0.5f * stopTime;
            if (m_pig.HitBox.Collide(new Vector2(m_hDir * dist, 0f), "solid") != null)
            {
                return m_pig.GetState((Int32)EnemyArmorPigStateName.RunStop);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateRunStop : EnemyArmorPigState
    {
        public EnemyArmorPigStateRunStop(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.RunStop)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_pig.Sprite.PlayAnimation("runStop");
        }

        public override State CheckStateChange()
        {
            // A squared speed below 64, that is a speed under 8, counts as stopped.
            if (m_pig.Physics.Velocity.LengthSquared() < 64f)
            {
                return m_pig.GetState((Int32)EnemyArmorPigStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateBlock : EnemyArmorPigState
    {
        private bool m_exit;

        public EnemyArmorPigStateBlock(EnemyArmorPig _pig) : base(_pig, EnemyArmorPigStateName.Block)
        {
        }
        public override void Enter()
        {
            base.Enter();
            m_exit = false;
            m_pig.Sprite.PlayAnimation("block");
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            m_exit = true;
        }

        public override State CheckStateChange()
        {
            if (m_exit)
            {
                return m_pig.GetState((Int32)EnemyArmorPigStateName.RunPrepare);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyArmorPigStateDead : EnemyStateDead
    {
        public EnemyArmorPigStateDead(EnemyArmorPig _pig) : base(_pig)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("dead_air");
        }

        public override void Update()
        {
            base.Update();
            // Switches to the ground animation once landed, and repeats the call on every grounded
            // frame.
            if (m_enemy.OnGround)
            {
                m_enemy.Sprite.PlayAnimation("dead_ground");
            }
        }
    }

    public class EnemyArmorPigStateHit : EnemyStateHit
    {
        public EnemyArmorPigStateHit(EnemyArmorPig _pig) : base(_pig)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("hit");
            // Makes RunPrepare the default, so anything that falls back to DefaultState charges
            // next. Idle.Enter sets the default back to Idle.
            m_enemy.DefaultState = m_enemy.GetState((Int32)EnemyArmorPigStateName.RunPrepare);
        }
    }
}
