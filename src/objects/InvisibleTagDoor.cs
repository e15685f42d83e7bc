/*
 * TagDoor whose sprite uses the house-door texture for its size and bottom-centre origin but is
 * hidden, so only the door's behaviour shows.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
	public class InvisibleTagDoor : TagDoor
	{
		protected override Sprite CreateSprite ()
		{
			m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_DadHouseDoor));
			m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);
			m_sprite.Visible = false;

			return m_sprite;
		}
    }
}
