/*
 * Shows one shop item in a bordered card: a centered bold title, a wrapped description and a boxed
 * price. The price display is its own GameObject rather than a component, so Added and Removed put
 * it into and take it out of the scene together with the card. The Visible override hides or shows
 * it along with the card. Init fills the texts for an item, or switches to a sold-out message with
 * no price.
 */
using Dad;
using Dad.components;
using DadQuest.src.hud;
using DadQuest.src.inventory;

namespace DadQuest.src.menu
{
    public class ShopItemCard : GameObject
    {
        protected BorderBox m_backBox;
        protected ItemData m_itemData;
        protected TextBox m_title;
        protected TextBox m_description;

        protected GravelDisplay m_gravelDisplay;
        protected BorderBox m_gravelBox;

        public override bool Visible { get => base.Visible; set { base.Visible = value; m_gravelDisplay.Visible = Visible; } }


        public ShopItemCard(Microsoft.Xna.Framework.Point _size)
        {
            m_backBox = new BorderBox(_size, Assets.GetTexture2D(TextureEnum.textBoxSliceSprite), new Microsoft.Xna.Framework.Point(16, 16));
            AddComponent(m_backBox);

            m_title = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Microsoft.Xna.Framework.Color.Black);
            m_title.Size = new Microsoft.Xna.Framework.Vector2(m_backBox.Size.X, 32);
            m_title.Alignment = Alignment.Center;
            m_title.Offset = new Microsoft.Xna.Framework.Vector2(16, 16);
            AddComponent(m_title);

            m_description = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "", Microsoft.Xna.Framework.Color.Black);
            m_description.Size = m_backBox.Size.ToVector2() * 0.8f;
            m_description.Alignment = Alignment.Center;
            m_description.Offset = new Microsoft.Xna.Framework.Vector2(32, 64);
            AddComponent(m_description);

            m_gravelDisplay = new GravelDisplay();
            m_gravelBox = new BorderBox(m_gravelDisplay.Size.ToPoint() + new Microsoft.Xna.Framework.Point(6, 6),
                Assets.GetTexture2D(TextureEnum.textBoxSliceSprite), new Microsoft.Xna.Framework.Point(16, 16));
            // Puts the price box 16 pixels in from the top-right corner. For example, a 600-wide
            // card and an 80-wide display give an X offset of 504.
            m_gravelBox.Offset = new Microsoft.Xna.Framework.Vector2(m_backBox.Size.X - m_gravelDisplay.Size.X - 16, 16);
            AddComponent(m_gravelBox);
        }

        public override void Added()
        {
            base.Added();
            // Places the display at the center of its box using the card's Position at this
            // moment. It is not moved again if the card moves later.
            m_gravelDisplay.Position = Position + m_gravelBox.Offset + m_gravelBox.Size.ToVector2() / 2f;
            Scene.AddGameObject(m_gravelDisplay);
        }

        public override void Removed()
        {
            base.Removed();
            Scene.RemoveGameObject(m_gravelDisplay);
        }

        public void Init(ItemData _itemData)
        {
            m_itemData = _itemData;
            if (_itemData != null)
            {
                m_title.Text = m_itemData.ItemName;
                m_description.Text = m_itemData.Description;
                m_gravelDisplay.Visible = true;
                // The price shown is the Y part of PriceRange truncated to an int, so 12.7 shows
                // as 12.
                m_gravelDisplay.Gravel = (int)m_itemData.PriceRange.Y;
            }
            else
            {
                m_title.Text = "SOLD OUT";
                m_description.Text = "Sorry kid, we're all out. Please leave me alone";
                m_gravelDisplay.Visible = false;
            }
            m_description.WrapText();
        }
    }
}
