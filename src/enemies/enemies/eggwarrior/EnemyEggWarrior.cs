/*
 * Egg warrior: a flying enemy built from a 56-pixel sprite sheet, a five-state machine (Fly,
 * Shoot, Dead, Hit, Stun) and static MoveStats loaded from JSON and shared by every instance. The
 * constructor also prepares a leaf particle pool for feathers and makes sure the egg pool used by
 * Shoot exists. Added records StartPosition, the patrol center read by the states. Update adds
 * horizontal friction that is stronger on the ground.
 */
using System;
using DadQuest.src.enemies.enemies.eggman;
using DadQuest.src.enemies.enemies.eggwarrior.states;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggwarrior {
    public class EnemyEggWarrior : Enemy{

        public Vector2 StartPosition;
        /// <summary>
        /// Static, so the JSON is read by the first instance only and later instances reuse it.
        /// </summary>
        public static EnemyEggWarriorStats MoveStats;

        public EnemyEggWarrior() : base(null)
        {
            if (MoveStats == null){
                LoadMoveStats();
            }

            m_sprite = new Dad.components.AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_EggWarrior_Sheet), 56, 56, AnimationEnd);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            KnockBackScale = new Vector2(0.7f, 0.4f);

            // A 48-pixel box centered on the origin, which matches CenterOrigin on the sprite.
            m_hitbox.Reset(-24, -24f, 48, 48);

            // Add Animations
            m_sprite.AddAnimation("fly", new int[]{0, 1, 2}, 14, true);
            m_sprite.AddAnimation("shoot", new int[]{3, 4, 5, 6}, 14, false);
            m_sprite.AddAnimation("recoil", new int[]{0}, 14, false);
            m_sprite.AddAnimation("hit", new int[]{7, 8, 9}, 14, false);
            m_sprite.AddAnimation("deadair", new int[]{10, 11}, 14, true);
            m_sprite.AddAnimation("deadground", new int[]{12, 13}, 14, false);

            m_sprite.PlayAnimation("fly");

            // Setup Physics
            m_physics.Gravity = Vector2.Zero;

            // Add States
            m_stateMachine.AddState((int)EnemyEggWarriorStateName.Fly, DefaultState = new EnemyEggWarriorStateFly(this));
            m_stateMachine.AddState((int)EnemyEggWarriorStateName.Shoot, new EnemyEggWarriorStateShoot(this));
            m_stateMachine.AddState((int)EnemyEggWarriorStateName.Dead, new EnemyEggWarriorStateDead(this));
            m_stateMachine.AddState((int)EnemyEggWarriorStateName.Hit, new EnemyEggWarriorStateHit(this));
            m_stateMachine.AddState((int)EnemyEggWarriorStateName.Stun, new EnemyEggWarriorStateStun(this));

            m_stateMachine.GotoState((int)EnemyEggWarriorStateName.Fly);

            var leafDef = new Dad.components.AnimatedParticleDefinition(
                Assets.GetTexture2D(TextureEnum.Particle_Leaf), new Point(16, 16), new[]{0});

            m_particleEmitter.CreatePool("leaf", leafDef, 4);

            // Checked first so a second warrior doesn't create the same pool again. Shoot spawns
            // eggs from it by this exact name.
            if (!Dad.PoolManager.CheckIfPoolExists("EnemyEggmanEgg")){
                Dad.PoolManager.CreatePool("EnemyEggmanEgg");
            }
        }

        internal static void LoadMoveStats(){
            MoveStats = DadGame.LoadFromJSON<EnemyEggWarriorStats>("Content\\Assets\\json\\" + "/enemies/AI/EggWarriorAI.JSON");

            // A failed load stops construction with an exception rather than leaving MoveStats
            // null for the states to read.
            if (MoveStats == null){
                throw new Exception("Enemy EggWarrior Move Stats failed to load");
            }
        }

        public override void HandleHitNormal(float _health)
        {
            base.HandleHitNormal(_health);

            // The loop bound calls RandomRange(2, 4) again on every pass, so the feather count
            // varies per hit.
            for (int i = 0; i < Dad.DadMath.RandomRange(2, 4); i++){
                EmitFeather();
            }
        }

        public void EmitFeather(){
            var featherInfo = new Dad.components.AnimatedParticleInitInfo(1, 12, true, false);
            featherInfo.StartScale = Vector2.One * Dad.DadMath.RandomRange(0.5f, 1.5f);
            featherInfo.StartColor = new Color(91, 72, 255);
            featherInfo.Flippage = Dad.DadMath.Choose(SpriteEffects.FlipHorizontally, SpriteEffects.None);
            // Feathers launch upward (Y -300 to -100) with an X spread of ±200, fall back under
            // gravity 400, and start with a random rotation and spin.
            featherInfo.SetPhysics(new Vector2(Dad.DadMath.RandomRange(-200, 200), Dad.DadMath.RandomRange(-300, -100)), Vector2.UnitY * 400, Dad.DadMath.RandomRange(0, 360), Dad.DadMath.RandomRange(-360, 360));
            m_particleEmitter.Emit("leaf", Position, featherInfo);
        }

        public override void Added(){
            base.Added();

            // Taken when the enemy joins the scene, so the patrol area centers on where the enemy
            // was placed.
            StartPosition = m_position;
        }

        public override void Update(){
            base.Update();

            // Ground friction of 1600 stops sliding quickly after landing, while 300 in the air
            // lets flight and knockback carry the enemy.
            if (Physics.OnGround){
                Physics.ApplyFriction(Dad.Axis2D.X, 1600f);
            }
            else {
                Physics.ApplyFriction(Dad.Axis2D.X, 300f);
            }
        }
    }
}
