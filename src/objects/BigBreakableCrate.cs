/*
 * A sturdier crate that keeps all BreakableCrate behaviour but uses its own texture, takes two
 * hits instead of one, and plays a louder break sound.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.particles;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class BigBreakableCrate : BreakableCrate
    {
        public BigBreakableCrate() : base() { }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Crate_Breakable2));
            m_sprite.CenterOrigin();

            return m_sprite;
        }

        protected override int SetHealth()
        {
            return 2;
        }

        protected override void PlayDestroySound()
        {
            Audio.PlaySound(SfxEnum.ENV_CrateBreak, 0.5f, 0f, 0, 0.5f);
        }
    }
}
