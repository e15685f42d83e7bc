/*
 * Shows the child sprite at triple scale as a marker the mouse can drag and turn. A MouseDragBox
 * sized to the scaled sprite handles dragging. While the right button is held, Update turns the
 * sprite toward the cursor in whole degrees, or in 45 degree steps with Left Control.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.childposeditor
{
    public class ChildPosToken : Dad.GameObject
    {
        AnimatedSprite m_sprite;
        public AnimatedSprite Sprite { get { return m_sprite; } }

        MouseDragBox m_mouseDrag;

        public ChildPosToken()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Children_Sheet),24,24);
            m_sprite.CenterOrigin();
            m_sprite.Scale = new Vector2(3, 3);
            AddComponent(m_sprite);

            // Starting the box at minus half the scaled size centers it on the sprite's centered
            // origin.
            m_mouseDrag = new MouseDragBox(new Point((int)(-m_sprite.ScaledWidth) / 2, (int)(-m_sprite.ScaledHeight) / 2),
                new Point((int)m_sprite.ScaledWidth,
                (int)m_sprite.ScaledHeight));
            AddComponent(m_mouseDrag);
        }

        public override void Update()
        {
            base.Update();

            if (Input.Mouse.RightDown)
            {
                var diff = Input.Mouse.GetWorldPosition(this) - Position;

                // The quarter turn maps a cursor straight above the token to 0: diff (0, -10)
                // gives atan2 = -π/2, and adding π/2 gives 0.
                var direction = (float)Math.Atan2(diff.Y, diff.X) + (MathHelper.PiOver2);

                direction = (float)Math.Round((direction / MathHelper.ToRadians(1))) * MathHelper.ToRadians(1);

                if (Input.Keyboard.Check(Microsoft.Xna.Framework.Input.Keys.LeftControl))
                {
                    direction = (float)Math.Round(direction / (MathHelper.PiOver4)) * MathHelper.PiOver4;
                }

                m_sprite.Rotation = direction;
            }
            else
            {
                m_mouseDrag.Enabled = true;
            }
        }
    }
}
