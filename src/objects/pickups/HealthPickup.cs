/*
 * A heart pickup that falls under a gravity of 300. After an idle delay of 0.33 s from being
 * added, touching the "player" collider heals the Dad by 1, despawns it into the "Health" pool and
 * fires HealthAdded.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects.pickups
{
	public class HealthPickup : BasicPhysicsObject
	{
		private float m_idleTime;

		public float m_idleTimer;
		public HealthPickup()
			: base(null, null)
		{
			m_idleTime = 0.33f;
		}

		public override void Added()
		{
			base.Added();

			// The timer is reset in Added rather than the constructor, so a pooled heart gets a
			// fresh delay each time it is reused.
			m_idleTimer = m_idleTime;
		}
		
		protected override Sprite CreateSprite()
		{
			m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_HealthHeart));
			m_sprite.CenterOrigin();
			
			return m_sprite;
		}

		protected override Collider CreateCollider()
		{
			// With the origin centred, an offset of minus the origin and the sprite's size makes
			// the hitbox cover the sprite exactly.
			m_collider = new HitBox(-m_sprite.Origin, m_sprite.Size);

			return m_collider;
		}

		protected override Vector2 SetGravity()
		{
			return new Vector2(0f, 300f);
		}

		public override void Update()
		{
			base.Update();

			if (Physics.OnGround)
			{
				Physics.ApplyFriction(Axis2D.X, 50f);
			}

			// Y friction applies only while the heart moves upward, damping its rise but not its
			// fall.
			if (Physics.Velocity.Y < 0f)
			{
				Physics.ApplyFriction(Axis2D.Y, 250f);
			}
		}

		public override void LateUpdate()
		{
			base.LateUpdate();

			m_idleTimer -= Time.DeltaTime;

			// The timer keeps counting below zero; it only gates the collision check.
			if (m_idleTimer <= 0f && m_collider.Collide("player") != null)
			{
				Destroy();
			}
		}

		void Destroy()
		{
			DadStats.Dad.Heal(1);
			PoolManager.Despawn("Health", this);
			EventManager.FireEvent(new GameEvent(EventType.HealthAdded));
		}
	}
}
