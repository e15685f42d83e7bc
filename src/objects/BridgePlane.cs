/*
 * Sprite object for the plane in the bridge flight scene, built from a single texture with its
 * origin centered.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class BridgePlane : SpriteObject
    {
        public BridgePlane() : base(null, null)
        {
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_BridgePlane));
            m_sprite.CenterOrigin();
            return m_sprite;
        }
    }
}
