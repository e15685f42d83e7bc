/*
 * A flying enemy with no gravity, run by a state machine with fly, shoot, dead, hit and stun
 * states, starting in fly. Movement stats load from JSON once into a static that every instance
 * shares. Shooting is gated by canShoot: ResetShootDelay clears it and restarts a timer with a
 * random delay from the AttackDelay range, and the timer's callback EnableShooting sets it again.
 * Being hit sprays leaf particles as feathers, and friction brakes horizontal motion more strongly
 * on the ground than in the air.
 */
using System;
using Dad;
using DadQuest.src.enemies.enemies.eggman.states;
using DadQuest.src.hud;
using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggman
{
    public class EnemyEggman : Enemy
    {
        public Vector2 StartPosition;

        /// <summary>
        /// Static and shared by all instances; the first constructor call fills it, and
        /// LoadMoveStats throws if the JSON does not load.
        /// </summary>
        public static EnemyEggmanStats MoveStats;

        Timer m_shootDelayTimer;
        public bool canShoot = true;

        public EnemyEggman() : base(null)
        {
            if (MoveStats == null)
                LoadMoveStats();

            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_Eggman_Sheet), 64, 64, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.8f, 0.5f);

            // A 48x48 hitbox centred on the origin, matching the centred 64x64 sprite frames but
            // smaller.
            m_hitbox.Reset(-24, -24, 48, 48);
            m_sprite.AddAnimation("fly", new int[] { 0, 1, 2 }, 14, true);
            m_sprite.AddAnimation("shoot", new int[] { 12, 13, 14, 15, 16, 17, 18, 19 }, 14, false);
            m_sprite.AddAnimation("recoil", new int[] { 20, 21 }, 14, false);
            m_sprite.AddAnimation("hit", new int[] { 24, 25, 3, 4 }, 8, false);
            m_sprite.AddAnimation("dead", new int[] { 22, 23 }, 0, false);
            m_sprite.PlayAnimation("fly");

            m_physics.Gravity = Vector2.Zero;

            // The fly state is stored as DefaultState inside the same call that registers it.
            m_stateMachine.AddState((int)EnemyStateTypes.Fly, DefaultState = new EnemyEggmanStateFly(this));
            m_stateMachine.AddState((int)EnemyStateTypes.Shoot, new EnemyEggmanStateShoot(this));
            m_stateMachine.AddState((int)EnemyStateTypes.Dead, new EnemyEggmanStateDead(this));
            m_stateMachine.AddState((int)EnemyStateTypes.Hit, new EnemyEggmanStateHit(this));
            m_stateMachine.AddState((int)EnemyStateTypes.Stun, new EnemyEggmanStateStun(this));
            m_stateMachine.GotoState((int)EnemyStateTypes.Fly);

            var pool = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Leaf), new Point(16, 16), new int[] { 0 });

            // Four "leaf" particles are pooled; EmitFeather draws from this pool.
            m_particleEmitter.CreatePool("leaf", pool, 4);

            // The egg pool is shared by name, so only the first Eggman creates it.
            if (!PoolManager.CheckIfPoolExists("EnemyEggmanEgg"))
                PoolManager.CreatePool("EnemyEggmanEgg");

            // The first delay is drawn between AttackDelay.X and AttackDelay.Y.
            m_shootDelayTimer = new Timer(DadMath.RandomRange(MoveStats.AttackDelay.X, MoveStats.AttackDelay.Y), false, EnableShooting);
            AddComponent(m_shootDelayTimer);
        }

        public void ResetShootDelay()
        {
            canShoot = false;
            m_shootDelayTimer.ResetTime(DadMath.RandomRange(MoveStats.AttackDelay.X, MoveStats.AttackDelay.Y));
        }

        public void EnableShooting()
        {
            canShoot = true;
        }

        internal static void LoadMoveStats()
        {
            MoveStats = DadGame.LoadFromJSON<EnemyEggmanStats>("Content\\Assets\\json\\/enemies/AI/EggmanAI.JSON");
            if (MoveStats == null)
                throw new Exception("Enemy Eggman Move Stats failed to load");
        }

        public override void HandleHitNormal(float _health)
        {
            base.HandleHitNormal(_health);
            // RandomRange sits in the loop condition, so a new bound is drawn on every check and
            // the feather count is not a single draw from 2 to 4.
            for (int i = 0; i < DadMath.RandomRange(2, 4); i++)
            {
                EmitFeather();
            }
        }

        public void EmitFeather()
        {
            AnimatedParticleInitInfo startInfo = new AnimatedParticleInitInfo(1f, 12, true, false);
            startInfo.StartScale = Vector2.One * DadMath.RandomRange(.5f, 1.5f);
            startInfo.StartColor = new Color(114, 203, 33);
            startInfo.Flippage = DadMath.Choose(SpriteEffects.FlipHorizontally, SpriteEffects.None);
            // Each feather gets a horizontal speed in [-200, 200], an initial vertical speed in
            // [-300, -100] against a constant acceleration of (0, 400), a random starting angle
            // and a random spin in [-360, 360].
            startInfo.SetPhysics(new Vector2(DadMath.RandomRange(-200, 200), DadMath.RandomRange(-300, -100)), new Vector2(0, 400), DadMath.RandomRange(0, 360), DadMath.RandomRange(-360, 360));

            m_particleEmitter.Emit("leaf", Position, startInfo);
        }

        public override void Added()
        {
            base.Added();

            // The start position is taken when the enemy is added to the scene, not in the
            // constructor.
            StartPosition = m_position;
        }

        public override void Update()
        {
            base.Update();

            // Friction is 1600 on the ground and 300 in the air.
            if (Physics.OnGround)
                Physics.ApplyFriction(Axis2D.X, 1600);
            else
                Physics.ApplyFriction(Axis2D.X, 300);
        }

    }
}
