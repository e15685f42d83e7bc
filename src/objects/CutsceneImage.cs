/*
 * Sprite object showing one texture passed to its constructor; CreateSprite also builds the sprite
 * from that stored texture.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.objects
{
    public class CutsceneImage : SpriteObject
    {
        private TextureEnum         m_texture;

        public CutsceneImage (TextureEnum _sprite) : base()
        {
            m_texture = _sprite;
            ChangeSprite(m_texture);
        }

        protected override Sprite CreateSprite ()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(m_texture));
            return m_sprite;
        }
    }
}
