/*
 * Sprite-and-collider object shown on a pedestal, defaulting to a child texture. ChangeSprite
 * swaps the texture and trims the source rectangle with CalculateTrimmedHeightRectangle. It then
 * moves the origin to bottom-centre and resets the hitbox to the new size.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
	public class PedestalObject : CollisionObject
	{
		protected override Sprite CreateSprite ()
		{
			m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Player_Child_Brick1));
			m_sprite.CenterOrigin();

			return m_sprite;
		}

		protected override Collider CreateCollider ()
		{
			m_collider = new HitBox(-m_sprite.Origin * 0.5f, m_sprite.ScaledSize);
			return m_collider;
		}

        public override void ChangeSprite (TextureEnum _texture)
        {
            if(m_sprite != null)
            {
				m_sprite.SourceTexture = Assets.GetTexture2D(_texture);
				m_sprite.SourceRect = m_sprite.SourceTexture.CalculateTrimmedHeightRectangle();
            }

			m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);
			HitBox.Reset(-m_sprite.Origin * 0.5f, m_sprite.ScaledSize);
        }
    }
}
