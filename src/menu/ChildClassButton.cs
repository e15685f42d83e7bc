/*
 * A menu button showing a child class's sprite at its start level, with a click region matching
 * the sprite at its resting scale. The constructor builds the sprite and the click listener and
 * adds both as components. Update reads Selected, which is set from outside: while true it wobbles
 * and enlarges the sprite, otherwise it eases the rotation back to zero.
 */
using DadQuest.src.components;
using DadQuest.src.player.child;
using Dad;
using Microsoft.Xna.Framework;
using Dad.components;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DadQuest.src.menu
{
    public class ChildClassButton : GameObject
    {
        private AnimatedSprite m_sprite;
        private MouseClickListener m_mouseInput;
        private PlayerChildClassData m_classData;

        public bool Selected;

        public AnimatedSprite Sprite
        {
            get
            {
                return m_sprite;
            }
        }

        public MouseClickListener MouseInput
        {
            get
            {
                return m_mouseInput;
            }
        }

        public PlayerChildClassData ClassData
        {
            get
            {
                return m_classData;
            }
        }

        public ChildClassButton(PlayerChildClassData _classData)
        {
            m_classData = _classData;

            Texture2D tex = _classData.GetTexture( _classData.StartLevel);
            m_sprite = new AnimatedSprite(tex, (uint)tex.Width, (uint)tex.Height, null);
            // The bottom-centre origin makes the object's position the sprite's foot point, and
            // the click box offsets below depend on it.
            m_sprite.Origin = new Vector2(tex.Width / 2, tex.Height);
            m_sprite.Scale = Vector2.One * 3f;

            AddComponent(m_sprite);

            // The box is measured at scale 3, so it stays the same size when selection enlarges
            // the sprite; a 16x16 texture gives a 48x48 box starting at (-24,-48).
            m_mouseInput = new MouseClickListener(new Vector2(-m_sprite.ScaledWidth / 2, -m_sprite.ScaledHeight), new Vector2(m_sprite.ScaledWidth, m_sprite.ScaledHeight));

            AddComponent(m_mouseInput);
        }

        public override void Update()
        {
            base.Update();

            if (Selected)
            {
                // Each frame adds a sine-driven step, and the step's sign is reversed when the
                // sprite is mirrored.
                m_sprite.Rotation += MathHelper.ToRadians((float)Math.Sin(Time.TotalTime * 10f)) * 0.5f * (m_sprite.Flippage == SpriteEffects.FlipHorizontally ? -1 : 1);
                m_sprite.Scale = Vector2.One * 3.5f;
            }
            else
            {
                // The rotation eases toward zero at a rate of 8 per second, scaled by frame time.
                m_sprite.Rotation = MathHelper.Lerp(m_sprite.Rotation, 0, 8f * Time.DeltaTime);
                m_sprite.Scale = Vector2.One * 3f;
            }
        }
    }
}
