/*
 * A clickable start image: a half-scale sprite anchored at its bottom centre, with a click
 * listener over the same scaled area. A click passes through StartButtonPressed to the public
 * Clicked handler.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.menu
{
    public class MainMenuStartButton : GameObject
    {
        public bool Selected = true;

        Vector2 m_spriteScale = Vector2.One * 0.5f;

        private Sprite m_sprite;
        private MouseClickListener m_mouseClickListener;

        public MouseClickHandler Clicked;
        public MainMenuStartButton()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.DadWithChild));
            // A bottom-centre origin makes the object's Position the point between the sprite's
            // feet.
            m_sprite.Origin = new Vector2(m_sprite.Width / 2, m_sprite.Height);
            m_sprite.Scale = m_spriteScale;

            // The listener's rectangle starts at (-half width, -full height) of the scaled sprite
            // to match that origin; a 64x96 scaled sprite gives offset (-32,-96) and size 64x96.
            m_mouseClickListener = new MouseClickListener(new Vector2(-m_sprite.ScaledWidth / 2, -m_sprite.ScaledHeight), m_sprite.ScaledSize);
            m_mouseClickListener.Clicked = StartButtonPressed;

            AddComponent(m_sprite);

            AddComponent(m_mouseClickListener);
        }

        public void StartButtonPressed()
        {
            // With no handler attached, a click does nothing.
            if(Clicked != null)
            {
                Clicked();
            }

        }

        public override void Update()
        {
            base.Update();
        }
    }
}
