/*
 * A HUD widget that shows a gravel count as a bordered box, a gravel icon and the number in gray
 * text. Callers write the public Gravel field and nothing else. Each Update reads that field
 * again, picks the icon frame for the amount and rewrites the text, so a change shows on the next
 * frame without any event or notification.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using Dad.tween;
using Dad.input;

using DadQuest.src.components;
using DadQuest.src.events;

namespace DadQuest.src.hud
{
    public class GravelDisplay : GameObject
    {
        public Vector2 Size { get { return m_backSprite.Size.ToVector2(); } }
        private AnimatedSprite m_sprite;
        private BorderBox m_backSprite;
        private TextBox m_textBox;

        public int Gravel;

        public GravelDisplay()
            : base()
        {
            // Create back sprite
            m_backSprite = new BorderBox(new Point(56,32), Assets.GetTexture2D(TextureEnum.Border_Black_0), new Point(8,8));
            // Moves the 56x32 box so its top-left corner meets the top-left of the icon, which is
            // centered on the object and, at half of 64x64, spans -16 to 16; the box then reaches
            // x=40, leaving room on the right for the number.
            m_backSprite.Offset = new Vector2(-16, -16);
            
            m_backSprite.Color = Color.White;
            AddComponent(m_backSprite);

            // Create gravel icon
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.InventoryMenu_Gravel), 64, 64);
            m_sprite.CenterOrigin();
            m_sprite.Scale = Vector2.One * 0.5f;
            AddComponent(m_sprite);

            // Gravel is still 0 at this point, so the icon starts on frame 0 until the first
            // Update runs.
            m_sprite.SetFrame(GetCorrectFrame(Gravel));

            // Create textbox
            m_textBox = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "", Color.Gray);
            // The text starts just right of the icon at x=16, and its top edge sits at the box's
            // top edge, -16, spanning the box's full height.
            m_textBox.Offset = new Vector2(16, -m_backSprite.Size.Y / 2);
            m_textBox.Size = new Vector2(16, m_backSprite.Size.Y);
            AddComponent(m_textBox);
        }

        public override void Update()
        {
            base.Update();
            m_sprite.SetFrame(GetCorrectFrame(Gravel));
            m_textBox.Text = Gravel.ToString();
        }

        /// <summary>
        /// Maps the count to one of six icon frames using the thresholds 10, 40, 120, 220 and 500.
        /// For example, 150 is not below 120 but is below 220, so it gets frame 3; negative counts
        /// get frame 0.
        /// </summary>
        public static uint GetCorrectFrame(int _gravel)
        {
            if(_gravel < 10)
                return 0;
            else
            if(_gravel < 40)
                return 1;
            else
            if(_gravel < 120)
                return 2;
            else
            if(_gravel < 220)
                return 3;
            else
            if(_gravel < 500)
                return 4;
            else
                return 5;
        }
    }
}
