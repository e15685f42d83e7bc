/*
 * The manhole lid launched by TowerDoor. It uses the third 96x16 frame, centred, with a hitbox
 * matching the sprite and a gravity of 1900. PostInit raises it by half its height so its bottom
 * rests on the given position. Launch throws it up and to a random side and draws it one layer
 * above the ground tileset. While airborne it spins in step with its horizontal speed, and
 * friction is 350 on the ground and 100 in the air.
 */
using Dad;
using Dad.components;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects.tower
{
	public class TowerDoorCover : BasicPhysicsObject
	{
		private float m_rotationSpeed = 10f;
		public TowerDoorCover()
			: base(null, null)
		{
		}

		protected override Sprite CreateSprite()
		{
			m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_ManholeCover),
				new Rectangle(2 * 96, 0, 1 * 96, 16));
			m_sprite.CenterOrigin();

			return m_sprite;
		}

		protected override Collider CreateCollider()
		{
			m_collider = new HitBox(-Sprite.Origin, Sprite.Size);

			return m_collider;
		}

		protected override Vector2 SetGravity()
		{
			return new Vector2(0f, 1900f);
		}

		public override void PostInit()
		{
			base.PostInit();
			
			Position += new Vector2(0f, -Sprite.HalfHeight);
		}

		public override void Update()
		{
			base.Update();

			if (!Physics.OnGround)
			{
				// The spin is per frame, not per second. At an X velocity of 250 it turns 10
				// degrees the other way each frame, and 0 stops the spin.
				Sprite.Rotate(MathHelper.ToRadians(m_rotationSpeed * (-Physics.Velocity.X / 250f)));
			}
			
			Physics.ApplyFriction(Axis2D.X, Physics.OnGround ? 350 : 100);
		}

		public void Launch()
		{
			Physics.ApplyImpulse(Axis2D.Y, -1000f);
			// The sideways impulse is between 125 and 250, sent left or right at random.
			Physics.ApplyImpulse(Axis2D.X,  DadMath.RandomRange(125, 250) * DadMath.Choose(-1, 1));

			GameObject chunkGround = LevelManager.CurrentLevelScene.GetCurrentChunk().GetTilesetLayer("Ground");
			if (chunkGround != null)
				RenderLayer = chunkGround.RenderLayer + 1;
		}
	}
}
