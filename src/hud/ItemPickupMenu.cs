/*
 * Announces a picked-up item on a card and adds it to the inventory once the player dismisses it.
 * An OpenItemPickUpMenu event carries the item to Init, which fills the card, and then opens the
 * menu. Opening pauses the game, hides the HUD and plays the pickup sound. While Open, any
 * confirm, interact or mouse click closes the card and equips the item, and reaching Closed
 * unpauses and fires ResetPlayerState.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.Data;

namespace DadQuest.src.hud
{
    public class ItemPickupMenu : HudMenu
    {
        private BorderBox m_backBox;
        private Sprite m_itemIcon;
        private TextBox m_title;
        private TextBox m_description;
        private TextBox m_topText;

        private ItemData m_item;
        private PickUpType m_itemType;

        /// <summary>
        /// A card that rises into the middle of the screen: what kind of item it is, the item's
        /// picture, its name and its description.
        /// </summary>
        public ItemPickupMenu() : base("itemPickupMenu")
        {
            // The card is 360 by 220. It starts a screen height down and opens centred on the
            // screen.
            Microsoft.Xna.Framework.Point size = new Microsoft.Xna.Framework.Point(360, 220);
            m_backBox = new BorderBox(size, Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Microsoft.Xna.Framework.Point(8, 8));
            AddComponent(m_backBox);

            // Layout from the top: the kind line at 8, the icon centred at 80 and drawn twice its
            // size, the name at 116, and the description from 146, inset 16 on each side.
            m_topText = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Microsoft.Xna.Framework.Color.Black);
            m_topText.Size = new Microsoft.Xna.Framework.Vector2(size.X, 36);
            m_topText.Offset = new Microsoft.Xna.Framework.Vector2(0, 8);
            m_topText.Alignment = Alignment.Center;
            AddComponent(m_topText);

            m_itemIcon = new Sprite(null);
            m_itemIcon.Scale = Microsoft.Xna.Framework.Vector2.One * 2;
            m_itemIcon.Offset = new Microsoft.Xna.Framework.Vector2(size.X / 2, 80);
            AddComponent(m_itemIcon);

            m_title = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Microsoft.Xna.Framework.Color.Black);
            m_title.Size = new Microsoft.Xna.Framework.Vector2(size.X, 28);
            m_title.Offset = new Microsoft.Xna.Framework.Vector2(0, 116);
            m_title.Alignment = Alignment.Center;
            AddComponent(m_title);

            m_description = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "", Microsoft.Xna.Framework.Color.Black);
            m_description.Size = new Microsoft.Xna.Framework.Vector2(size.X - 32, 64);
            m_description.Offset = new Microsoft.Xna.Framework.Vector2(16, 146);
            m_description.Alignment = Alignment.Center;
            AddComponent(m_description);

            SubscribeToEvent(EventType.OpenItemPickUpMenu);

            Position = new Microsoft.Xna.Framework.Vector2((Screen.Width - size.X) / 2, Screen.Height);
            SetOpenPosition(new Microsoft.Xna.Framework.Vector2((Screen.Width - size.X) / 2, (Screen.Height - size.Y) / 2));
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent); 
            if (_gameEvent.Type == EventType.OpenItemPickUpMenu)
            {
                Init(((ItemEvent)_gameEvent).Item);
                Open();
            }
        }

        public override void GoToState(MenuState _state)
        {
            base.GoToState(_state);

            switch(_state)
	        {
                case MenuState.Opening:
                    Pause.Set(true);
                    Active = true;
                    Scene.GetInstance("Hud").Visible = false;
                    Audio.PlaySound(SfxEnum.MISC_ItemGet, 0.6f);
                    break;

                case MenuState.Closed:
                    Pause.Set(false);
                    Scene.GetInstance("Hud").Visible = true;
                    // Sent after the pause lifts, so the player state is reset once play resumes.
                    EventManager.FireEvent(new GameEvent(EventType.ResetPlayerState));
                    break;

                default: break;
            }
        }

        public void Init(ItemData _itemData)
        {
            m_item = _itemData;
            m_itemType = m_item.GetPickUpType();
            m_title.Text = _itemData.ItemName;
            m_description.Text = _itemData.Description;
            // Wrapping is rerun for each new description, inside the 328-pixel-wide box.
            m_description.WrapText();
            m_itemIcon.SourceTexture = Assets.GetTexture2D(_itemData.GetTextureEnum());
            // Uses the whole texture as the frame, and the centred origin puts the icon's middle
            // on its offset.
            m_itemIcon.SourceRect = m_itemIcon.SourceTexture.Bounds;
            m_itemIcon.CenterOrigin();
            if (_itemData is ToyData)
            {
                m_topText.Text = "You got a Toy!";
            }
            else
            {
                m_topText.Text = "You got an Heirloom!";
            }
        }

        public override void Update()
        {
            base.Update();
            if (GetMenuState() == MenuState.Open)
            {
                ReceiveInput();
            }
        }

        private void ReceiveInput()
        {
            if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)
                || GameInput.GetInput(GameInput.SpecialInput.InteractPressed)
                || Input.Mouse.LeftClicked
                || Input.Mouse.RightClicked)
            {
                // Closes first, then hands the item over in the same frame.
                Close();
                EquipItem();
            }
        }

        /// <summary>
        /// The add is chosen by m_itemType, so each cast requires GetPickUpType to match the item's
        /// actual type. Any other type is not added.
        /// </summary>
        private void EquipItem()
        {
            switch (m_itemType)
            {
                case PickUpType.Heirloom:
                    AddHeirloom((HeirloomData)m_item);
                    break;

                case PickUpType.Toy:
                    AddToy((ToyData)m_item);
                    break;

                case PickUpType.Badge:
                    AddBadge((BadgeData)m_item);
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Adds the heirloom, then tries to equip it.
        /// </summary>
        protected void AddHeirloom(HeirloomData _heirloom)
        {
            Inventory.AddHeirloom(_heirloom);
            Inventory.TryEquipHeirloom(_heirloom);
        }

        protected void AddToy(ToyData _toy)
        {
            Inventory.TryAddToyToBag(_toy);
        }

        protected void AddBadge(BadgeData _badge)
        {
            Inventory.AddBadge(_badge);
        }
    }
}
