/*
 * Small flying enemy that patrols around its start point. Its states do the movement, while this
 * class builds the sprite, hitbox, states and leaf particles and applies horizontal friction. Its
 * tuning comes from a static MoveStats shared by every instance and read by its states. Taking a
 * normal hit also scatters a few leaf particles.
 */
using System;
using DadQuest.src.enemies.enemies.eggchild.states;
using DadQuest.src.player;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggchild
{
	public class EnemyEggChild : Enemy
	{
		public Vector2 StartPosition;

		public static EnemyEggChildStats MoveStats;

		// ------------------------------------------------------

		public EnemyEggChild()
			: base(null)
		{
			// Loaded by the first instance; later instances reuse the same object.
			if (MoveStats == null)
			{
				LoadMoveStats();
			}

			m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_EggChild_Sheet), 32, 32, AnimationEnd);
			m_sprite.CenterOrigin();
			AddComponent(m_sprite);

			KnockBackScale = new Vector2(0.9f, 0.6f);

			m_hitbox.Reset(-14, -14, 28, 28);

			m_sprite.AddAnimation("fly", new int[] { 0, 1 }, 14, true);
			m_sprite.AddAnimation("hit", new int[] { 2, 3, 4 }, 8, false);
			m_sprite.AddAnimation("dead", new int[] { 5, 6 }, 0, false);

			m_sprite.PlayAnimation("fly", false, 0);

			// It starts weightless; the fly state keeps it so, and the hit, stun and dead states
			// switch on FallGravity.
			m_physics.Gravity = Vector2.Zero;

			m_stateMachine.AddState((int)EnemyState.Name.Default,
				DefaultState = new EnemyEggChildStateFly(this));
			m_stateMachine.AddState((int)EnemyState.Name.Dead, new EnemyEggChildStateDead(this));
			m_stateMachine.AddState((int)EnemyState.Name.Hit, new EnemyEggChildStateHit(this));
			m_stateMachine.AddState((int)EnemyState.Name.Stun, new EnemyEggChildStateStun(this));

			m_stateMachine.GotoState((int)EnemyState.Name.Default);

			// Particles
			AnimatedParticleDefinition leaf = new AnimatedParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Leaf), new Point(16, 16), new int[1]);
			m_particleEmitter.CreatePool("leaf", leaf, 4);
		}

		internal static void LoadMoveStats()
		{
			MoveStats = DadGame.LoadFromJSON<EnemyEggChildStats>("Content\\Assets\\json\\/enemies/AI/EggChildAI.JSON");
			if (MoveStats == null)
			{
				// A null result throws, so constructing any instance fails rather than running
				// with no stats.
				throw new Exception("Enemy Eggman Move Stats failed to load");
			}
		}

		public override void HandleHitNormal(float _health)
		{
			base.HandleHitNormal(_health);

			// The upper bound is drawn again on each pass, because the loop condition is
			// re-evaluated.
			for (int i = 0; i < DadMath.RandomRange(2, 4); i++)
			{
				EmitFeather();
			}
		}

		public void EmitFeather()
		{
			AnimatedParticleInitInfo info = new AnimatedParticleInitInfo(1, 12, true, false);
			info.StartScale = Vector2.One * DadMath.RandomRange(0.25f, 1.0f);
			info.StartColor = new Color(114, 203, 33);
			info.Flippage = DadMath.Choose<SpriteEffects>(SpriteEffects.FlipHorizontally, SpriteEffects.None);

			// Each particle launches upward at 100 to 300 with a horizontal spread of ±200, is
			// pulled back down by gravity of 400, and has a random start angle and spin.
			info.SetPhysics(new Vector2(DadMath.RandomRange(-200, 200), DadMath.RandomRange(-300, -100)),
				new Vector2(0, 400),
				DadMath.RandomRange(0, 360), DadMath.RandomRange(-360, 360));
			m_particleEmitter.Emit("leaf", Position, info);
		}
		// - Events -------------------------------------------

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
