/*
 * Builds the tooltip card for an item: a bold title, a wrapped description and the item's icon
 * framed inside a border box. The constructor lays out a default 320 by 160 card. Init resizes it
 * to fit a given item, and Size reports the resulting outer size so callers can keep the card on
 * screen.
 */
using Dad;
using Dad.components;
using DadQuest.src.inventory;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.hud
{
    public class ItemInfoCard : GameObject
    {
        private ItemData m_itemData;
        private TextBox m_title;
        private TextBox m_description;
        private BorderBox m_box;
        private BorderBox m_iconBox;
        private Sprite m_icon;

        public Vector2 Size { get { return m_box.Size.ToVector2(); } }

        public ItemInfoCard() : base()
        {
            m_box = new BorderBox(new Point(320, 160), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(16, 16));
            AddComponent(m_box);

            m_title = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
            m_title.Size = new Vector2(m_box.Size.X, 32);
            m_title.Alignment = Alignment.CenterLeft;
            m_title.Offset = new Vector2(16, 16);
            AddComponent(m_title);

            m_description = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "", Color.Black);
            m_description.Size = m_box.Size.ToVector2() * 0.75f;
            m_description.Alignment = Alignment.CenterLeft;
            m_description.Offset = new Vector2(32, 64);
            AddComponent(m_description);

            m_iconBox = new BorderBox(new Point(64, 64), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(16, 16));
            m_iconBox.Offset = new Vector2(m_box.Size.X - m_iconBox.Size.X - 16, 16);
            AddComponent(m_iconBox);

            m_icon = new Sprite(Assets.GetTexture2D(TextureEnum.Toy_Empty), new Rectangle());
            m_icon.Offset = m_iconBox.Offset;
            AddComponent(m_icon);
        }

        public ItemInfoCard(ItemData _itemData) : this()
        {
            Init(_itemData);
        }
        
        /// <summary>
        /// Needs non-null data. The width is at least 320 and grows to fit the title beside the
        /// icon frame; the height follows the wrapped description.
        /// </summary>
        public void Init(ItemData _itemData)
        {
            m_itemData = _itemData;

            m_title.Text = m_itemData.ItemName;

            // Example: a 250-wide title gives max(320, 250 + 64 + 48) = 362, leaving a description
            // width of 362 - 64 - 64 = 234.
            float BoxWidth = Math.Max(320, m_title.TextSize.X + m_iconBox.Size.X + 48);
            m_description.Size = new Vector2(BoxWidth - m_iconBox.Size.X - 64, 320);
            m_description.Text = m_itemData.Description;
            m_description.WrapText();

            // Height is the wrapped text height plus 80, so 60 pixels of text gives a 140-high
            // card.
            m_box.Size = new Point((int)BoxWidth, (int)m_description.TextSize.Y + 64 + 16);
            // The icon frame is repositioned after the resize to stay 16 pixels from the right
            // edge.
            m_iconBox.Offset = new Vector2(m_box.Size.X - m_iconBox.Size.X - 16, 16);

            m_icon.SourceTexture = Assets.GetTexture2D(m_itemData.GetTextureEnum());
            // The source rectangle is set to the whole texture, and the icon is centred inside its
            // frame.
            m_icon.SourceRect = new Rectangle(0, 0, m_icon.SourceTexture.Width, m_icon.SourceTexture.Height);
            m_icon.CenterOrigin();
            m_icon.Offset = m_iconBox.Offset + m_iconBox.Size.ToVector2()/2;
        }
    }
}
