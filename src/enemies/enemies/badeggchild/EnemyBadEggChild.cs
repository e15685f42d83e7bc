// The Bad Egg's children: small eggs that circle their parent and dive at the player.
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.enemies.enemies.badeggchild.states;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.badeggchild
{
    /// <summary>
    /// Flies without gravity. With a parent it takes its place on a circle around it (the places
    /// share the circle evenly and turn with the parent's OrbitAngleOffset); alone it patrols
    /// around its start. When the player comes within AttackRange it dives at them, then flies
    /// back. It leaves its parent's list of children when it leaves the scene. Its numbers come
    /// from BadEggChildAI.JSON.
    /// </summary>
    public class EnemyBadEggChild : Enemy
    {
        /// <summary>Shared by every child; loaded by the first one built.</summary>
        public static EnemyBadEggChildStats MoveStats;

        public EnemyBadEgg Parent;
        public Vector2 StartPosition;

        private float m_attackDelay;

        public EnemyBadEggChild() : base(null)
        {
            if (MoveStats == null)
            {
                LoadMoveStats();
            }

            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_BadEggChild_Sheet), 32, 32, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.9f, 0.6f);
            m_hitbox.Reset(-14, -14, 28, 28);

            m_sprite.AddAnimation("fly", new int[] { 0, 1 }, 14, true);
            m_sprite.AddAnimation("shoot", new int[] { 2, 3 }, 14, true);
            m_sprite.AddAnimation("hit", new int[] { 4, 5, 6 }, 8, false);
            m_sprite.AddAnimation("dead", new int[] { 7, 8 }, 0, false);
            m_sprite.PlayAnimation("fly");

            m_physics.Gravity = Vector2.Zero;

            m_stateMachine.AddState((int)EnemyBadEggChildStateName.Fly, DefaultState = new EnemyBadEggChildStateFly(this));
            m_stateMachine.AddState((int)EnemyBadEggChildStateName.Orbit, new EnemyBadEggChildStateOrbit(this));
            m_stateMachine.AddState((int)EnemyBadEggChildStateName.Retreat, new EnemyBadEggChildStateRetreat(this));
            m_stateMachine.AddState((int)EnemyBadEggChildStateName.Shoot, new EnemyBadEggChildStateShoot(this));
            m_stateMachine.AddState((int)EnemyStateName.Hit, new EnemyBadEggChildStateHit(this));
            m_stateMachine.AddState((int)EnemyStateName.Stun, new EnemyBadEggChildStateStun(this));
            m_stateMachine.AddState((int)EnemyStateName.Dead, new EnemyBadEggChildStateDead(this));
            m_stateMachine.GotoState((int)EnemyBadEggChildStateName.Fly);

            ResetAttackDelay();
        }

        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyBadEggChildStats>("Content\\Assets\\json\\/enemies/AI/BadEggChildAI.JSON");
            if (MoveStats == null)
            {
                throw new Exception("Enemy BadEggChild Move Stats failed to load");
            }
        }

        /// <summary>Whether the wait before the next dive is over.</summary>
        public bool CanAttack => m_attackDelay <= 0f;

        public void ResetAttackDelay()
        {
            m_attackDelay = DadMath.RandomRange(MoveStats.AttackDelay.X, MoveStats.AttackDelay.Y);
        }

        /// <summary>
        /// Where this child belongs: its place on the circle around its parent, or its start
        /// position when it has none.
        /// </summary>
        public Vector2 HomePosition
        {
            get
            {
                if (Parent == null)
                {
                    return StartPosition;
                }

                int index = Math.Max(0, Parent.Children.IndexOf(this));
                int count = Math.Max(1, Parent.Children.Count);
                float angle = Parent.OrbitAngleOffset + index * MathHelper.TwoPi / count;
                return DadMath.GetCirclePosition(Parent.Position, MoveStats.OrbitRadius, angle);
            }
        }

        public override void Added()
        {
            base.Added();
            StartPosition = m_position;
        }

        public override void Removed()
        {
            base.Removed();
            Parent?.Children.Remove(this);
        }

        public override void Update()
        {
            base.Update();

            if (m_attackDelay > 0f)
            {
                m_attackDelay -= Time.DeltaTime;
            }

            if (Physics.OnGround)
            {
                Physics.ApplyFriction(Axis2D.X, 1600);
            }
            else
            {
                Physics.ApplyFriction(Axis2D.X, 300);
            }
        }
    }
}
