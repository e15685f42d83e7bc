/*
 * Tag door drawn with one static, unanimated sprite whose origin sits at the bottom centre, so its
 * position marks the door's base.
 */
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class DadHouseDoor : TagDoor
    {
        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_DadHouseDoor), default(Rectangle));
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            return m_sprite;
        }
    }
}
