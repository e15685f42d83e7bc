/*
 * Pooled falling egg projectile fired by the EggChef shoot state: Init resets its animation,
 * velocity and damage after each spawn from the "EnemyEggChefEgg" pool. Gravity pulls it down
 * until its vertical velocity is no longer positive, which swaps "fall" for "splash". When the
 * splash ends it idles and the destroy timer is reset; that timer's callback despawns it back to
 * the pool. While on the ground it emits orange particles, and on every update in which its hitbox
 * overlaps the player it fires an enemy attack event.
 */
using DadQuest.src.player;
using DadQuest.src.events;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.enemies.enemies.eggchef
{
	public class EnemyEggChefEgg : EnemyBullet
	{
		AnimatedSprite m_sprite;
		HitBox m_hitBox;
		PhysicsBody m_physicsBody;
		Timer m_destroyTimer;

		ParticleEmitter m_particleEmitter;
		Timer m_particleTimer;
		bool m_lethal = true;
		public EnemyEggChefEgg() : base(null, null)
		{
			m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_EggChefEgg_Sheet), 24, 16, AnimationEnd);
			m_sprite.CenterOrigin();

			m_sprite.AddAnimation("fall", new int[] { 0, 1 }, 12, true);
			m_sprite.AddAnimation("splash", new int[] { 2, 3, 4 }, 12, false);
			m_sprite.AddAnimation("idle", new int[] { 5, 6, 7 }, 12, true);
			AddComponent(m_sprite);

			m_hitBox = new HitBox(-6, 2, 12, 6);
			AddComponent(m_hitBox);
			
			m_physicsBody = new PhysicsBody(m_hitBox, "solid");
			// Positive Y points down, so 1600 accelerates the egg toward the ground.
			m_physicsBody.Gravity = new Vector2(0, 1600);
			AddComponent(m_physicsBody);

			m_destroyTimer = new Timer(EnemyEggChef.MoveStats.EggDuration, false, Destroy, false);
			AddComponent(m_destroyTimer);

			m_particleEmitter = new ParticleEmitter();
			AddComponent(m_particleEmitter);
			m_particleEmitter.CreatePool("poison", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24)), 4);

			m_particleTimer = new Timer(0.15f, true, EmitPoisonParticles, true);
			AddComponent(m_particleTimer);
		}

		void EmitPoisonParticles()
		{
			if (m_physicsBody.OnGround)
			{
				float life = 0.3f;
				var info = new ParticleInitInfo(life);
				info.StartColor = new Color(255, 136, 4);
				info.SetPhysics(new Vector2(0, -128), new Vector2(0, 800), 0, 0);
				info.SetScaleTween(Vector2.One * DadMath.RandomRange(0.2f, 0.6f), Vector2.One * DadMath.RandomRange(0.0f, 0.2f), life, Ease.Linear);
				m_particleEmitter.Emit("poison", Position + new Vector2(DadMath.RandomRange(-12, 12), 0), info);
			}
		}

		void Destroy()
		{
			// Uses the same pool key that the shoot state spawns from.
			PoolManager.Despawn("EnemyEggChefEgg", this);
		}

		void AnimationEnd(string _anim)
		{
			if (_anim == "splash")
			{
				m_sprite.PlayAnimation("idle", false, 0);
				m_destroyTimer.ResetTime();
			}
		}

		public void Init(Vector2 _velocity, int _damage)
		{
			m_sprite.PlayAnimation("fall", true, 0);
			m_physicsBody.Velocity = _velocity;
			m_lethal = true;
			Damage = _damage;
		}
		public override void Update()
		{
			base.Update();

			// A non-positive Y velocity means the egg has stopped falling; checking the current
			// animation keeps splash from restarting on every frame.
			if (m_physicsBody.Velocity.Y <= 0 && m_sprite.CurrentAnimation == "fall")
			{
				m_sprite.PlayAnimation("splash", false, 0);
			}

			if (m_lethal)
			{
				var player = m_hitBox.Collide("player", "NPC");
				if (player != null)
				{
					// Knockback is 60 horizontally away from the egg (positive when the player's
					// collider is to the right) and 200 upward.
					AttackInstance attackInstance = new EnemyAttackInstance(
						EnemyAttackName.EggChefEgg,
						EnemyAttackType.Projectile,
						m_hitBox,
						Damage, 0,
						new KnockBackAbsolute(player.Collider.WorldPos.X > Position.X ? 60 : -60, -200),
						null, false);
					EventManager.FireEvent(new AttackEvent(EventType.EnemyAttack, attackInstance));
				}
			}
		}
	}
}
