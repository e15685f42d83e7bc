// The armoured pig: it wanders, headbutts a player beside it, charges one in front of it, and its
// armour turns aside blows from the front.
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.armorpig.states;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.armorpig
{
    /// <summary>
    /// A heavy walker under FallGravity with ground friction. Its headbutt trigger (a box on both
    /// sides of it) starts a headbutt; a player ahead within AttackRange starts a charge. While it
    /// stands or walks, a blow from the side it faces is blocked (unless the attack always hits)
    /// and it answers with a charge; from behind or mid-charge it can be hurt. Its numbers come
    /// from ArmorPigAI.JSON.
    /// </summary>
    public class EnemyArmorPig : Enemy
    {
        /// <summary>Shared by every pig; loaded by the first one built.</summary>
        public static EnemyArmorPigStats MoveStats;

        private HitBox m_headbuttTrigger;

        public HitBox HeadbuttTrigger => m_headbuttTrigger;

        public EnemyArmorPig() : base(null)
        {
            if (MoveStats == null)
            {
                LoadMoveStats();
            }

            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_ArmorPig_Sheet), 64, 64, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.3f, 0.2f);

            m_hitbox.Reset(-24, -16, 48, 48);

            // Reaches 24 past the body on each side; on a layer of its own, so nothing takes it
            // for the pig's body.
            m_headbuttTrigger = new HitBox(-48, -16, 96, 48);
            m_headbuttTrigger.CollisionLayer = "EnemyTrigger";
            AddComponent(m_headbuttTrigger);

            m_physics.Gravity = MoveStats.FallGravity;

            m_sprite.AddAnimation("idle", new int[] { 0 }, 0, false);
            m_sprite.AddAnimation("walk", new int[] { 1, 2, 3, 4 }, 10, true);
            m_sprite.AddAnimation("headbutt", new int[] { 10, 11, 12, 13 }, 12, false);
            m_sprite.AddAnimation("runPrepare", new int[] { 20, 21 }, 12, false);
            m_sprite.AddAnimation("run", new int[] { 22, 23, 24, 25 }, 12, true);
            m_sprite.AddAnimation("runStop", new int[] { 26, 27 }, 10, false);
            m_sprite.AddAnimation("block", new int[] { 30, 31, 32 }, 12, false);
            m_sprite.AddAnimation("hit", new int[] { 40, 41 }, 8, false);
            m_sprite.AddAnimation("dead_air", new int[] { 42 }, 0, false);
            m_sprite.AddAnimation("dead_ground", new int[] { 43 }, 0, false);
            m_sprite.PlayAnimation("idle");

            m_stateMachine.AddState((int)EnemyArmorPigStateName.Idle, DefaultState = new EnemyArmorPigStateIdle(this));
            m_stateMachine.AddState((int)EnemyArmorPigStateName.Headbutt, new EnemyArmorPigStateHeadbutt(this));
            m_stateMachine.AddState((int)EnemyArmorPigStateName.RunPrepare, new EnemyArmorPigStateRunPrepare(this));
            m_stateMachine.AddState((int)EnemyArmorPigStateName.Run, new EnemyArmorPigStateRun(this));
            m_stateMachine.AddState((int)EnemyArmorPigStateName.RunStop, new EnemyArmorPigStateRunStop(this));
            m_stateMachine.AddState((int)EnemyArmorPigStateName.Block, new EnemyArmorPigStateBlock(this));
            m_stateMachine.AddState((int)EnemyStateName.Hit, new EnemyArmorPigStateHit(this));
            m_stateMachine.AddState((int)EnemyStateName.Dead, new EnemyArmorPigStateDead(this));
            m_stateMachine.GotoState((int)EnemyArmorPigStateName.Idle);
        }

        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyArmorPigStats>("Content\\Assets\\json\\/enemies/AI/ArmorPigAI.JSON");
            if (MoveStats == null)
            {
                throw new Exception("Enemy ArmorPig Move Stats failed to load");
            }
        }

        public override bool CanHit(AttackInstance _attack)
        {
            if (m_alive && !_attack.AlwaysHit &&
                (m_stateMachine.CurrentState is EnemyArmorPigStateIdle || m_stateMachine.CurrentState is EnemyArmorPigStateBlock))
            {
                int facing = m_sprite.Flippage == SpriteEffects.FlipHorizontally ? -1 : 1;
                if (Math.Sign(_attack.Collider.Bounds.Center.X - Position.X) == facing)
                {
                    if (m_stateMachine.CurrentState is EnemyArmorPigStateIdle)
                    {
                        m_stateMachine.GotoState((int)EnemyArmorPigStateName.Block);
                    }
                    return false;
                }
            }
            return base.CanHit(_attack);
        }

        public override void Update()
        {
            base.Update();

            if (OnGround)
            {
                Physics.ApplyFriction(Axis2D.X, MoveStats.FrictionGround);
            }
        }
    }
}
