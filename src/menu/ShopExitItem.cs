/*
 * A menu entry showing the exit icon at double size, centered on the object's position.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.input;
using DadQuest.src.events;

namespace DadQuest.src.menu
{
    public class ShopExitItem : MenuItem
    {
        private Dad.components.Sprite m_sprite;

        public ShopExitItem()
            : base()
        {
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.UI_Exit), new Rectangle());
            m_sprite.CenterOrigin();
            m_sprite.Scale = Vector2.One * 2;
            AddComponent(m_sprite);
        }

        public override Rectangle GetBounds()
        {
            // The bounds are the scaled sprite centered on Position, which matches CenterOrigin;
            // for example, a 32x32 scaled size at (100,50) gives a box starting at (84,34).
            Vector2 topLeft = Position - m_sprite.ScaledSize / 2;
            return new Rectangle(topLeft.ToPoint(), m_sprite.ScaledSize.ToPoint());
        }

        /// <summary>
        /// Selection only records the state here; the exit icon has no selected animation.
        /// </summary>
        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);

        }
    }
}
