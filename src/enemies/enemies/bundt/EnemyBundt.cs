/*
 * Defines an enemy whose behaviour is split across five states in a state machine, while this
 * class holds the sprite, colliders, shared tuning values and friction. The constructor sets up
 * the animations, registers the states and the particle pool, then enters the idle default state.
 * Each Update applies horizontal friction after the base update. A component timer sprays small
 * blue particles around the body whatever state is active.
 */
using DadQuest.src.enemies.enemies.bundt.states;
using DadQuest.src.enemies.states;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.player;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.bundt
{
	public class EnemyBundt : Enemy
	{
		public Vector2 StartPosition;

		/// <summary>
		/// Public tuning values exposed for the states; this class itself reads none of them.
		/// </summary>
		public Vector2 AttackRange = new Vector2(480, 64);
		public Vector2 BurstRange = new Vector2(32, 32);
		public float PatrolRange = 128;
		public Vector2 HoverAccel = new Vector2(600, 480);
		public Vector2 HoverSpeed = new Vector2(160, 64);
		public float MaxHoverTime = 2.0f;

		private Timer m_particleTimer;
		/// <summary>
		/// Circle of radius 48 on the "EnemyAttack" layer, centred on the entity origin.
		/// </summary>
		private CircleCollider m_attackCollider;

		// ------------------------------------------------------

		public EnemyBundt() : base(null)
		{
			m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_Bundt_Sheet), 64, 64, AnimationEnd);
			m_sprite.CenterOrigin();
			AddComponent(m_sprite);

			// The hitbox spans x -24 to 24 and y -16 to 32 relative to the origin.
			m_hitbox.Reset(-24, -16, 48, 48);

			m_attackCollider = new CircleCollider(Vector2.Zero, 48);
			m_attackCollider.CollisionLayer = "EnemyAttack";
			AddComponent(m_attackCollider);

			m_sprite.AddAnimation("idle", new int[] { 0 }, 0, false);
			m_sprite.AddAnimation("walk", new int[] { 0, 1, 2, 3, 4, 5 }, 16, true);
			m_sprite.AddAnimation("startFly", new int[] { 0, 1, 2, 3 }, 16, true);
			m_sprite.AddAnimation("fly", new int[] { 6, 7, 8, 9 }, 16, true);
			// endFly plays the startFly frames in reverse order.
			m_sprite.AddAnimation("endFly", new int[] { 3, 2, 1, 0 }, 16, true);
			m_sprite.AddAnimation("hit", new int[] { 12, 13 }, 14, false);
			m_sprite.AddAnimation("attackCharge", new int[] { 14, 15 }, 14, true);
			m_sprite.AddAnimation("die_air", new int[] { 10 }, 0, true);
			m_sprite.AddAnimation("die_ground", new int[] { 11 }, 0, true);

			m_sprite.PlayAnimation("idle", false, 0);

			m_stateMachine.AddState((int)EnemyState.Name.Default,
				DefaultState = new EnemyBundtStateIdle(this));
			m_stateMachine.AddState((int)EnemyStateName.Bundt_Attack_Hover, new EnemyBundtStateAttackHover(this));
			m_stateMachine.AddState((int)EnemyStateName.Bundt_Attack_Charge, new EnemyBundtStateAttackCharge(this));
			m_stateMachine.AddState((int)EnemyState.Name.Hit, new EnemyBundtStateHit(this));
			m_stateMachine.AddState((int)EnemyState.Name.Dead, new EnemyBundtStateDead(this));

			m_stateMachine.GotoState((int)EnemyState.Name.Default);

			m_particleEmitter.CreatePool("poison", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24)), 2);

			// Calls EmitPoisonParticles on a 0.15 interval; as a component it runs independently
			// of the current state.
			m_particleTimer = new Timer(0.15f, true, EmitPoisonParticles, true);
			AddComponent(m_particleTimer);
		}

		private void EmitPoisonParticles()
		{
			// Each particle rises at 128 per second with no acceleration for 0.3 seconds, about 38
			// units, while its scale shrinks from 0.5–1.0 to 0.25–0.5; the ±24 x offset matches
			// the hitbox width.
			float life = 0.3f;
			var info = new ParticleInitInfo(life);
			info.StartColor = new Color(89, 92, 210);
			info.SetPhysics(new Vector2(0, -128), Vector2.Zero, 0, 0);
			info.SetScaleTween(Vector2.One * DadMath.RandomRange(0.5f, 1.0f), Vector2.One * DadMath.RandomRange(0.25f, 0.5f), life, Ease.Linear);
			m_particleEmitter.Emit("poison", Position + new Vector2(DadMath.RandomRange(-24, 24), 0), info);
		}

		// - Events -------------------------------------------

		public override void Added()
		{
			base.Added();
			// Captured in Added rather than in the constructor, so it holds the position the
			// entity has when placed in the scene.
			StartPosition = m_position;
		}

		public override void Update()
		{
			base.Update();

			// Ground friction of 1000 stops horizontal drift far sooner than the airborne 200.
			if (OnGround)
			{
				Physics.ApplyFriction(Axis2D.X, 1000);
			}
			else
			{
				Physics.ApplyFriction(Axis2D.X, 200);
			}
		}
	}
}
