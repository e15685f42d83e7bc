// The egg chef: a flying egg that patrols around its start and drops burning eggs on the player.
using System;
using Dad;
using Dad.components;
using DadQuest.src.enemies.enemies.eggchef.states;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies.enemies.eggchef
{
    /// <summary>
    /// Flies without gravity around the spot it was placed, follows a nearby player and drops
    /// ShootNum eggs on them, which splash into harmful puddles. After each volley it waits
    /// AttackDelay before it may shoot again. Its numbers come from EggChefAI.JSON.
    /// </summary>
    public class EnemyEggChef : Enemy
    {
        public Vector2 StartPosition;

        /// <summary>Shared by every chef (and read by its eggs); loaded by the first one built.</summary>
        public static EnemyEggChefStats MoveStats;

        private Timer m_shootDelayTimer;
        public bool canShoot = true;

        public EnemyEggChef() : base(null)
        {
            if (MoveStats == null)
            {
                LoadMoveStats();
            }

            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_EggChef_Sheet), 64, 64, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.8f, 0.5f);

            m_hitbox.Reset(-24, -24, 48, 48);
            m_sprite.AddAnimation("fly", new int[] { 0, 1, 2 }, 14, true);
            m_sprite.AddAnimation("shoot", new int[] { 12, 13, 14, 15, 16, 17, 18, 19 }, 14, false);
            m_sprite.AddAnimation("recoil", new int[] { 20, 21 }, 14, false);
            m_sprite.AddAnimation("hit", new int[] { 24, 25, 3, 4 }, 8, false);
            m_sprite.AddAnimation("dead", new int[] { 22, 23 }, 0, false);
            m_sprite.PlayAnimation("fly");

            m_physics.Gravity = Vector2.Zero;

            m_stateMachine.AddState((int)EnemyEggChefStateName.Fly, DefaultState = new EnemyEggChefStateFly(this));
            m_stateMachine.AddState((int)EnemyEggChefStateName.Shoot, new EnemyEggChefStateShoot(this));
            m_stateMachine.AddState((int)EnemyStateName.Dead, new EnemyEggChefStateDead(this));
            m_stateMachine.AddState((int)EnemyStateName.Hit, new EnemyEggChefStateHit(this));
            m_stateMachine.AddState((int)EnemyStateName.Stun, new EnemyEggmanStateStun(this));
            m_stateMachine.GotoState((int)EnemyEggChefStateName.Fly);

            if (!PoolManager.CheckIfPoolExists("EnemyEggChefEgg"))
            {
                PoolManager.CreatePool("EnemyEggChefEgg");
            }

            m_shootDelayTimer = new Timer(MoveStats.AttackDelay, false, EnableShooting);
            AddComponent(m_shootDelayTimer);
        }

        /// <summary>Called when a volley ends: no shooting until AttackDelay has passed.</summary>
        public void ResetShootDelay()
        {
            canShoot = false;
            m_shootDelayTimer.ResetTime(MoveStats.AttackDelay);
        }

        public void EnableShooting()
        {
            canShoot = true;
        }

        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyEggChefStats>("Content\\Assets\\json\\/enemies/AI/EggChefAI.JSON");
            if (MoveStats == null)
            {
                throw new Exception("Enemy EggChef Move Stats failed to load");
            }
        }

        public override void Added()
        {
            base.Added();
            StartPosition = m_position;
        }

        public override void Update()
        {
            base.Update();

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
