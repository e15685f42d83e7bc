/*
 * Each class is one state of the egg boss's state machine, built on EnemyBadEggState and linked
 * through GetState and DefaultState. Fly hovers within a patrol box around StartPosition and, once
 * a second, moves to Produce while the child list is short or to HelpChildren when no listed child
 * is alive. Shoot and Produce keep flying, and each runs a fire-then-recoil loop driven by
 * AnimationEnd until it returns to Fly. AbsorbChild pulls the player child toward the boss with
 * two tweens and then fires it out. Transform jitters the boss's scale, and SpecialDeath sheds
 * feathers on a timer.
 */
using Dad.components;
using Dad.tween;
using DadQuest.src.enemies.states;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.enemies.bosses.badegg.states
{
    public class EnemyBadEggStateFly : EnemyBadEggState
    {
        /// <summary>
        /// Horizontal heading, +1 or -1. It is rolled at random only in the constructor, so a boss
        /// that re-enters Fly keeps its last heading.
        /// </summary>
        protected Int32 m_flyDir;
        /// <summary>
        /// Seconds until the next attack decision. It counts down in CheckStateChange, not in
        /// Update.
        /// </summary>
        private float m_decisionTimer;

        public EnemyBadEggStateFly(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.Fly)
        {
            m_flyDir = Dad.DadMath.Choose(1, -1);
        }

        public override void Enter()
        {
            base.Enter();
            m_eggman.Sprite.PlayAnimation("fly");

            // Gravity is zeroed so the boss stays aloft. The band checks in Update then handle its
            // altitude.
            m_eggman.Physics.Gravity = Vector2.Zero;
            // The first decision comes one second after entry.
            m_decisionTimer = 1f;
        }

        public override void Update()
        {
            base.Update();
            System.Drawing.RectangleF patrolBounds = new System.Drawing.RectangleF(m_eggman.StartPosition.X - EnemyBadEgg.MoveStats.PatrolRange.X, m_eggman.StartPosition.Y - EnemyBadEgg.MoveStats.PatrolRange.Y, EnemyBadEgg.MoveStats.PatrolRange.X * 2, EnemyBadEgg.MoveStats.PatrolRange.Y * 2);
            // Turn-around is tested against actual velocity, not m_flyDir. When moving right,
            // passing StartPosition.X + PatrolRange.X or touching a solid one unit to the right
            // sets the heading to -1. With StartPosition.X 400 and PatrolRange.X 120, the boss
            // turns past x 520 going right and past x 280 going left.
            if (m_eggman.Physics.Velocity.X > 0)
            {
                if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = -1;
                }
            }
            if (m_eggman.Physics.Velocity.X < 0)
            {
                if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = 1;
                }
            }
            // Drives X with FlyAccel.X and FlySpeed.X, both signed by the current heading.
            m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.X, EnemyBadEgg.MoveStats.FlyAccel.X * m_flyDir, EnemyBadEgg.MoveStats.FlySpeed.X * m_flyDir, 0.0001f);

            // The vertical band is half the patrol height on each side. With StartPosition.Y 200
            // and PatrolRange.Y 80, a positive Y push applies below y 160 and a negative one above
            // y 240. Between those values no vertical force is applied.
            if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, EnemyBadEgg.MoveStats.FlyAccel.Y, EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }
            else if (m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, -EnemyBadEgg.MoveStats.FlyAccel.Y, -EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }

            // Facing follows the sign of X velocity, so the sprite flips when the velocity crosses
            // zero, not when m_flyDir changes.
            m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X < 0 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
        }

        public override State CheckStateChange()
        {
            // The timer only advances while the state machine polls this state for a change.
            m_decisionTimer -= Dad.Time.DeltaTime;
            if (m_decisionTimer <= 0f)
            {
                EnemyBadEggStateName attackName = SelectAttack();
                // Num_EggmanStates is the "no attack" result. In that case the timer is rearmed
                // for another second and the boss keeps flying.
                if (attackName != EnemyBadEggStateName.Num_EggmanStates)
                {
                    return m_eggman.GetState((Int32)attackName);
                }
                else
                {
                    m_decisionTimer = 1f;
                }
            }

            return base.CheckStateChange();
        }

        private EnemyBadEggStateName SelectAttack()
        {
            System.Console.WriteLine("Child num:" + m_eggman.Children.Count);
            // Producing takes priority while the list holds fewer than MaxChildren entries. Count
            // includes dead entries as well as living ones.
            if (m_eggman.Children.Count < EnemyBadEgg.MoveStats.MaxChildren)
            {
                return EnemyBadEggStateName.Produce;
            }
            // With a full list, HelpChildren is chosen only when no entry is Alive, and one living
            // child means no attack this round. An empty list also counts as all dead.
            bool allDead = true;
            Int32 numAlive = 0;
            for (int i = 0; i < m_eggman.Children.Count; i++)
            {
                var el = m_eggman.Children[i];
                if (el.Alive)
                {
                    allDead = false;
                    ++numAlive;
                }
            }
            System.Console.WriteLine("Num alive: " + numAlive);
            if (allDead == true)
            {
                return EnemyBadEggStateName.HelpChildren;
            }
            return EnemyBadEggStateName.Num_EggmanStates;
        }
    }

    public class EnemyBadEggStateShoot : EnemyBadEggState
    {
        private bool m_exit;
        private Int32 m_flyDir;
        /// <summary>
        /// Shots fired during this visit. It is compared with ShootNum after each recoil.
        /// </summary>
        private Int32 m_shootNum;

        /// <summary>
        /// Set after each recoil that is not the last. When it counts down through zero, "shoot"
        /// replays and leads to the next shot.
        /// </summary>
        private float m_reloadTime;
        public EnemyBadEggStateShoot(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.Shoot)
        {
        }
        public override void Enter()
        {
            base.Enter();
            m_eggman.Sprite.PlayAnimation("shoot", true);
            m_exit = false;
            if (m_eggman.Player != null)
            {
                // Heads toward the player at entry. Math.Sign returns 0 when the X positions
                // match, and the X drive's acceleration and target are then both zero until a
                // bound or wall check sets a heading.
                m_flyDir = Math.Sign(m_eggman.Player.Position.X - m_eggman.Position.X);
            }
            else
            {
                m_flyDir = Dad.DadMath.Choose(-1, 1);
            }
            m_shootNum = 0;
        }

        public override void Update()
        {
            base.Update();
            if (m_reloadTime > 0f)
            {
                m_reloadTime -= Dad.Time.DeltaTime;
                if (m_reloadTime <= 0f)
                {
                    m_eggman.Sprite.PlayAnimation("shoot", true);
                }
            }
            if (m_eggman.Physics.Velocity.X > 0)
            {
                if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = -1;
                }
            }
            if (m_eggman.Physics.Velocity.X < 0)
            {
                if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = 1;
                }
            }

            if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, EnemyBadEgg.MoveStats.FlyAccel.Y, EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }
            else if (m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, -EnemyBadEgg.MoveStats.FlyAccel.Y, -EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }

            m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X > 0 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
            // Strafes at ShootFlySpeed instead of FlySpeed.X, using the same turn-around rules as
            // Fly.
            m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.X, EnemyBadEgg.MoveStats.FlyAccel.X * m_flyDir, EnemyBadEgg.MoveStats.ShootFlySpeed * m_flyDir, 0.0001f);

        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // The cycle works like this: when "shoot" ends, Shoot() fires and plays "recoil". When
            // "recoil" ends, the state either finishes or plays "fly" and waits ShootReloadTime
            // before replaying "shoot". With ShootNum 3 the boss fires three eggs with two reload
            // pauses between them.
            if (_anim == "shoot")
            {
                Shoot();
            }
            else if(_anim == "recoil")
            {
                // The pre-increment counts the shot whose recoil just ended, so the comparison
                // sees 1 after the first shot.
                if (++m_shootNum == EnemyBadEgg.MoveStats.ShootNum)
                {
                    m_exit = true;
                }
                else
                {
                    m_reloadTime = EnemyBadEgg.MoveStats.ShootReloadTime;
                    m_eggman.Sprite.PlayAnimation("fly");
                }
            }
        }

        public void Shoot()
        {
            m_eggman.EmitShootParticles();
            m_eggman.Sprite.PlayAnimation("recoil", true);

            // Spawns a pooled projectile half the sprite height along +Y from the boss. Init then
            // gives it Damage[1] and a velocity of ShootSpeed straight along +Y.
            var shot = Dad.PoolManager.Spawn<EnemyBadEggEgg>("EnemyBadEggShot", m_eggman.Position + Vector2.UnitY * m_eggman.Sprite.Height / 2f);
            shot.Init(m_enemy.EnemyData.Damage[1], new Vector2(0f, EnemyBadEgg.MoveStats.ShootSpeed));
        }

        public override State CheckStateChange()
        {
            if (m_exit)
            {
                m_eggman.ResetShootDelay();
                return m_eggman.GetState((Int32)EnemyBadEggStateName.Fly);
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyBadEggStateProduce : EnemyBadEggState
    {
        private bool m_exit;
        private Int32 m_flyDir;
        private float m_reloadTime;
        public EnemyBadEggStateProduce(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.Produce)
        {
        }
        public override void Enter()
        {
            base.Enter();
            // If the list is already full on entry, m_exit is set and the next check returns to
            // Fly without playing "produce".
            if (m_eggman.Children.Count < EnemyBadEgg.MoveStats.MaxChildren)
            {
                m_eggman.Sprite.PlayAnimation("produce", true);
                m_exit = false;
                m_flyDir = Dad.DadMath.Choose(-1, 1);
            }
            else
            {
                m_exit = true;
            }
        }
        public override void Update()
        {
            base.Update();
            if (m_reloadTime > 0f)
            {
                m_reloadTime -= Dad.Time.DeltaTime;
                if (m_reloadTime <= 0f)
                {
                    m_eggman.Sprite.PlayAnimation("produce", true);
                }
            }
            if (m_eggman.Physics.Velocity.X > 0)
            {
                if (m_eggman.Position.X > m_eggman.StartPosition.X + EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = -1;
                }
            }
            if (m_eggman.Physics.Velocity.X < 0)
            {
                if (m_eggman.Position.X < m_eggman.StartPosition.X - EnemyBadEgg.MoveStats.PatrolRange.X || m_eggman.HitBox.Collide(-Vector2.UnitX, "solid") != null)
                {
                    m_flyDir = 1;
                }
            }

            if (m_eggman.Position.Y < m_eggman.StartPosition.Y - EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, EnemyBadEgg.MoveStats.FlyAccel.Y, EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }
            else if (m_eggman.Position.Y > m_eggman.StartPosition.Y + EnemyBadEgg.MoveStats.PatrolRange.Y / 2)
            {
                m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.Y, -EnemyBadEgg.MoveStats.FlyAccel.Y, -EnemyBadEgg.MoveStats.FlySpeed.Y, 0.0001f);
            }

            m_eggman.Sprite.Flippage = m_eggman.Physics.Velocity.X > 0 ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
            // Drifts at half ShootFlySpeed while producing.
            m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.X, EnemyBadEgg.MoveStats.FlyAccel.X * m_flyDir, EnemyBadEgg.MoveStats.ShootFlySpeed * 0.5f * m_flyDir, 0.0001f);

        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            // This follows the same loop as Shoot. When "produce" ends, SpawnChild plays
            // "producerecoil". When that ends, the state exits once Children.Count has reached
            // MaxChildren, or waits ProduceReloadTime in "fly" before producing again.
            if (_anim == "produce")
            {
                SpawnChild();
            }
            else if (_anim == "producerecoil")
            {
                if (m_eggman.Children.Count >= EnemyBadEgg.MoveStats.MaxChildren)
                {
                    m_exit = true;
                }
                else
                {
                    m_reloadTime = EnemyBadEgg.MoveStats.ProduceReloadTime;
                    m_eggman.Sprite.PlayAnimation("fly");
                }
            }
        }

        public void SpawnChild()
        {
            m_eggman.SpawnChild();
            m_eggman.Sprite.PlayAnimation("producerecoil", true);
        }

        public override State CheckStateChange()
        {
            if (m_exit)
            {
                m_eggman.ResetShootDelay();
                return m_eggman.GetState((Int32)EnemyBadEggStateName.Fly);
            }
            return base.CheckStateChange();
        }
    }

    internal class EnemyBadEggStateHelp : EnemyBadEggState
    {
        public EnemyBadEggStateHelp(EnemyBadEgg enemyBadEgg) : base(enemyBadEgg, EnemyBadEggStateName.HelpChildren)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Making this state the default means states that return DefaultState, such as
            // AbsorbChild, come back here instead of to Fly.
            m_eggman.DefaultState = this;
            m_eggman.Sprite.PlayAnimation("help");
            m_eggman.Physics.Gravity = Vector2.Zero;

            Dad.Debug.Log("Help state");
        }

        public override State CheckStateChange()
        {
            // The state leaves only when the Children list is empty, not merely when every child
            // is dead. On leaving it restores Fly as the default.
            if (m_eggman.Children.Count == 0)
            {
                m_eggman.DefaultState = m_eggman.GetState((Int32)EnemyBadEggStateName.Fly);
                return m_eggman.DefaultState;
            }
            return base.CheckStateChange();
        }

        /// <summary>
        /// Returns the non-Alive child with the smallest horizontal distance to the boss, or null
        /// when every child is alive or the list is empty. Because the comparison is strict, ties
        /// keep the earlier entry.
        /// </summary>
        private DadQuest.src.enemies.enemies.badeggchild.EnemyBadEggChild GetNearestChild()
        {
            float nearestDist = float.MaxValue;
            DadQuest.src.enemies.enemies.badeggchild.EnemyBadEggChild nearest = null;
            var children = m_eggman.Children;
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                if (child.Alive == false)
                {
                    var currentDist = Math.Abs(child.Position.X - m_eggman.Position.X);
                    if (currentDist < nearestDist)
                    {
                        nearest = child;
                        nearestDist = currentDist;
                    }
                }
            }
            return nearest;
        }
    }

    public class EnemyBadEggStateAbsorbChild : EnemyBadEggState
    {
        /// <summary>
        /// Must be assigned before the state is entered, because Enter uses it without a null
        /// check.
        /// </summary>
        public PlayerChild PlayerChild;

        private bool m_exit;
        private Vector2 m_playerChildOffset;
        private Int32 m_playerChildRenderLayer;
        private TweenInstance<Vector2> m_scaleTween;
        private TweenInstance<float> m_absorbTween;
        private float m_absorbPercent;

        public EnemyBadEggStateAbsorbChild(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.AbsorbChild)
        {
        }

        /// <summary>
        /// Takes the child in where it struck: the boss swells and settles while the child is
        /// drawn from that spot into its middle, behind it, held there until it is shot out.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            m_exit = false;
            m_eggman.Physics.ZeroVelocity();

            // The offset is captured once. Update rescales it each frame to pull the child toward
            // the boss's position.
            m_playerChildOffset = PlayerChild.Position - m_eggman.Position;
            m_playerChildRenderLayer = PlayerChild.RenderLayer;
            // The child's layer becomes one above the boss's. The original layer is saved so Shoot
            // can restore it.
            PlayerChild.RenderLayer = m_eggman.RenderLayer + 1;
            PlayerChild.GoToState(PlayerChildStateName.HeldOther);

            m_absorbPercent = 1f;
            m_scaleTween = new TweenInstance<Vector2>(Vector2.One * 1.25f, Vector2.One, 0.5f, Ease.QuadOut);
            Tween.StartVector2(m_scaleTween, 0);
            m_absorbTween = new TweenInstance<float>(1f, 0f, 0.5f, Ease.QuadOut);
            // A new tween is created on each entry, so this handler is not attached twice to the
            // same tween. Its "shoot" animation ends in Shoot(), and the following "recoil" end
            // sets m_exit.
            m_absorbTween.OnEnd += M_absorbTween_OnEnd;
            Tween.StartFloat(m_absorbTween);
        }

        private void M_absorbTween_OnEnd(object sender, EventArgs e)
        {
            m_eggman.Sprite.PlayAnimation("shoot", true);
        }

        public override void Update()
        {
            base.Update();
            // Values are copied only while a tween is running. After it completes, the sprite
            // scale and m_absorbPercent keep their last sampled values.
            if (m_scaleTween != null && !m_scaleTween.Complete)
            {
                m_eggman.Sprite.Scale = m_scaleTween.Value;
            }
            if (m_absorbTween != null && !m_absorbTween.Complete)
            {
                m_absorbPercent = m_absorbTween.Value;
            }
            if (PlayerChild != null)
            {
                // The offset is multiplied component by component, enlarged by the swelling scale
                // and shrunk by the absorb percent. With offset (40,-20), scale 1.25 and percent
                // 1, the child sits at the boss position plus (50,-25).
                PlayerChild.Position = m_eggman.Position + (m_playerChildOffset * m_scaleTween.Value * m_absorbPercent);
            }
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "shoot")
            {
                Shoot();
            }
            else if (_anim == "recoil")
            {
                m_exit = true;
            }
        }

        public void Shoot()
        {
            m_eggman.EmitShootParticles();
            m_eggman.Sprite.PlayAnimation("recoil", true);
            if (PlayerChild != null)
            {
                Dad.Debug.Log("Child shoot");
                // The child is released half the sprite height along +Y from the boss, moving at
                // (0,200), with its layer restored and its state set to Idle.
                PlayerChild.Position = m_eggman.Position + (Vector2.UnitY * m_eggman.Sprite.Height / 2f);
                PlayerChild.Physics.SetVelocity(new Vector2(0f, 200f));
                PlayerChild.RenderLayer = m_playerChildRenderLayer;
                PlayerChild.GoToState(PlayerChildStateName.Idle);
            }
        }

        public override State CheckStateChange()
        {
            if (m_exit)
            {
                // Returns DefaultState instead of a fixed state, so the boss resumes whichever
                // phase last set it.
                return m_eggman.DefaultState;
            }
            return base.CheckStateChange();
        }
    }

    public class EnemyBadEggStateTransform : EnemyBadEggState
    {
        public EnemyBadEggStateTransform(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.Transform)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_eggman.Sprite.PlayAnimation("fly");

            m_eggman.Physics.Gravity = Vector2.Zero;
            // Zeroing both gravity and velocity leaves the boss hanging in place.
            m_eggman.Physics.Velocity = Vector2.Zero;

            for (Int32 i = 0; i < m_eggman.Children.Count; i++)
            {
                // Every listed child's state machine is switched to the same fixed state index.
                m_eggman.Children[i].StateMachine.GotoState(7);
            }
        }

        public override void Update()
        {
            base.Update();
            // Scale is re-rolled each frame, independently on X and Y, between 0.8 and 1.25, which
            // makes the sprite wobble.
            m_eggman.Sprite.Scale = new Vector2(Dad.DadMath.RandomRange(0.8f, 1.25f), Dad.DadMath.RandomRange(0.8f, 1.25f));
        }

        public override State CheckStateChange()
        {
            return base.CheckStateChange();
        }
    }

    public class EnemyBadEggStateSpecialDeath : EnemyBadEggState
    {
        private float m_particleTimer;
        public EnemyBadEggStateSpecialDeath(EnemyBadEgg _eggman) : base(_eggman, EnemyBadEggStateName.SpecialDeath)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_enemy.Sprite.PlayAnimation("specialDeath");
            m_particleTimer = 0f;
            // Resets the scale to 1, undoing any scale left by an earlier state such as
            // Transform's wobble.
            m_eggman.Sprite.Scale = Vector2.One;
            m_eggman.Physics.ZeroVelocity();
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Update()
        {
            base.Update();

            // A feather is emitted on the first frame the total passes 0.16 s. The timer then
            // resets to zero instead of subtracting, so leftover time is dropped and the actual
            // gap runs slightly longer than 0.16 s.
            m_particleTimer += Dad.Time.DeltaTime;
            if (m_particleTimer > 0.16f)
            {
                m_particleTimer = 0f;
                EmitParticle();
            }
        }

        /// <summary>One of the feathers the boss sheds while it dies this way.</summary>
        private void EmitParticle()
        {
            m_eggman.EmitFeather();
        }
    }
}
