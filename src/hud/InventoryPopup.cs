/*
 * Shows the player's heirlooms in a grid and, on a HeirloomRequest event, lets the player choose
 * one to hand to whoever asked. HandleEvent stores the request, switches to selecting and opens
 * the menu. Opening rebuilds the icons from the inventory. While Open, Update moves a pulsing
 * selection box by keys or mouse and keeps the info card in step. In selecting mode a confirm
 * closes the menu and fires HeirloomGivenEvent with the chosen heirloom, or null for an empty
 * slot; in passive mode the inventory button closes it.
 */
using DadQuest.src.events;
using DadQuest.src.inventory;
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.hud
{
    public class InventoryPopup : HudMenu
    {
        /// <summary>
        /// Passive is plain browsing; Selecting answers a pending request.
        /// </summary>
        private enum OpenState
        {
            Passive,
            Selecting
        }
        private BorderBox m_backBox;
        private List<ItemIconBox> m_itemBoxes;
        private Point m_gridDimensions;
        private OpenState m_openState;

        /// <summary>
        /// Held from the event until a choice is made; Open also reads it to decide where the panel
        /// sits.
        /// </summary>
        private HeirloomRequestEvent m_request;

        private BorderBox m_selectBox;
        /// <summary>
        /// Index into m_itemBoxes, which is filled row by row, so slot (x, y) has index y × 4 + x.
        /// </summary>
        private int m_selectIndex;

        private ItemInfoCard m_itemInfoCard;
        
        /// <summary>
        /// A 4 by 2 grid of heirloom slots on a panel that rises into the middle of the screen, with
        /// the selected heirloom's card under it.
        /// </summary>
        public InventoryPopup() : base("inventoryPopup")
        {
            m_gridDimensions = new Point(4, 2);
            // Each cell is 80 pixels, and the panel adds an 8-pixel border on each side: 4 × 80 +
            // 16 = 336 wide by 2 × 80 + 16 = 176 high.
            int cell = 80;
            m_backBox = new BorderBox(new Point(m_gridDimensions.X * cell + 16, m_gridDimensions.Y * cell + 16), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
            AddComponent(m_backBox);

            // Slot positions are their centres.
            m_itemBoxes = new List<ItemIconBox>();
            for (int y = 0; y < m_gridDimensions.Y; y++)
            {
                for (int x = 0; x < m_gridDimensions.X; x++)
                {
                    ItemIconBox box = new ItemIconBox(new Point(72, 72), ItemType.Heirloom);
                    m_itemBoxes.Add(box);
                    // For example, x = 1, y = 0 centres the slot at (8 + 40 + 80, 8 + 40) = (128,
                    // 48).
                    m_menuElements.Add(box, new Vector2(8 + cell / 2 + x * cell, 8 + cell / 2 + y * cell));
                }
            }

            // Pulses around 80 pixels in Update and follows the selected slot.
            m_selectBox = new BorderBox(new Point(80, 80), Assets.GetTexture2D(TextureEnum.Border_Select_0), new Point(8, 8));
            AddComponent(m_selectBox);

            m_itemInfoCard = new ItemInfoCard();
            m_menuElements.Add(m_itemInfoCard, Vector2.Zero);

            SubscribeToEvent(EventType.HeirloomRequest);

            // Waits below the screen; Open sets where it rises to.
            Position = new Vector2(Screen.Width / 2f - m_backBox.Size.X / 2f, Screen.Height);
        }

        public override void GoToState(MenuState _state)
        {
            base.GoToState(_state);
            switch (_state)
            {
                case MenuState.Opening:
                    // Pauses the game only if a text sequence could begin right now.
                    if (TextSequence.CanBeginActiveTextSequence)
                    {
                        Pause.Set(true);
                    }

                    Active = true;
                    // Icons are rebuilt on each open so the slots match the current inventory.
                    RemoveAllItemIcons();
                    PopulateItemSlots();
                    AddMenuElementsToScene();
                    Scene.GetInstance("Hud").Visible = false;
                    UpdateInfoCard();
                    break;

                case MenuState.Open:
                    // Snaps every element to its offset from the panel and activates it.
                    foreach (GameObject gameObject in m_menuElements.Keys)
                    {
                        gameObject.Active = true;
                        gameObject.Position = Position + m_menuElements[gameObject];
                    }
                    break;

                case MenuState.Closed:
                    Pause.Set(false);
                    Active = true;
                    Scene.GetInstance("Hud").Visible = true;
                    // Deactivates every element and snaps it back to its offset.
                    foreach (GameObject gameObject in m_menuElements.Keys)
                    {
                        gameObject.Active = false;
                        gameObject.Position = Position + m_menuElements[gameObject];
                    }
                    break;

                case MenuState.Closing: break;
                default: break;
            }
        }

        /// <summary>
        /// Heirloom i goes into slot i, with its icon placed at that slot's offset.
        /// </summary>
        private void PopulateItemSlots()
        {
            for (int i = 0; i < Inventory.MyHeirlooms.Count; i++)
            {
                ItemIcon icon = new ItemIcon(Inventory.MyHeirlooms[i], m_itemBoxes[i]);
                m_menuElements.Add(icon, m_menuElements[m_itemBoxes[i]]);
            }
        }

        /// <summary>
        /// Takes each slot's icon out of the element list and the scene before emptying the slot.
        /// </summary>
        private void RemoveAllItemIcons()
        {
            for (int i = 0; i < m_itemBoxes.Count; i++)
            {
                if (m_itemBoxes[i].Item != null)
                {
                    ItemIcon icon = m_itemBoxes[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_itemBoxes[i].Item = null;
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            if (_gameEvent.Type == EventType.HeirloomRequest)
            {
                m_request = (HeirloomRequestEvent)_gameEvent;
                m_openState = OpenState.Selecting;
                Open();
            }
        }

        public override void Open()
        {
            // The position is set only when opening from Closed. A request that came from a text
            // sequence drops the panel 32 pixels lower.
            if (GetMenuState() == MenuState.Closed)
            {
                if (m_request != null && m_request.RequesterSequence != null)
                {
                    SetOpenPosition(Screen.Dimensions / 2f - m_backBox.Size.ToVector2() / 2f + new Vector2(0, 32));
                }
                else
                {
                    SetOpenPosition(Screen.Dimensions / 2f - m_backBox.Size.ToVector2() / 2f);
                }
            }
            base.Open();
        }

        /// <summary>
        /// Returns the first slot under the mouse, or -1 if there is none.
        /// </summary>
        private int GetMouseHoverIndex()
        {
            for (int i = 0; i < m_itemBoxes.Count; i++)
            {
                if (m_itemBoxes[i].MouseHover())
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// For a filled slot, shows the card centred 8 pixels under the panel; for an empty slot,
        /// hides it.
        /// </summary>
        private void UpdateInfoCard()
        {
            if (m_itemBoxes[m_selectIndex].Item != null)
            {
                m_itemInfoCard.Init(m_itemBoxes[m_selectIndex].Item.ItemData);
                Vector2 position = new Vector2((m_backBox.Size.X - m_itemInfoCard.Size.X) / 2f, m_backBox.Size.Y + 8);
                m_menuElements[m_itemInfoCard] = position;
                m_itemInfoCard.Position = Position + position;
                m_itemInfoCard.Visible = true;
            }
            else
            {
                m_itemInfoCard.Visible = false;
            }
        }

        public override void Update()
        {
            base.Update();
            if (GetMenuState() == MenuState.Open)
            {
                // Compared after input so that the card and the hover sound change only when the
                // selection actually moves.
                int prevSelected = m_selectIndex;

                m_selectBox.Offset = m_itemBoxes[m_selectIndex].Position - m_selectBox.Size.ToVector2() / 2f - Position;
                // The cosine term runs from -6 to 6, so the box pulses between 74 and 86 pixels.
                int scale = (int)(Math.Cos(Time.TotalTime * 3) * 6);
                m_selectBox.Size = new Point(80, 80) + new Point(scale, scale);

                if (GameInput.GetInput(GameInput.SpecialInput.RightPressed))
                {
                    // Both directions wrap: right from slot 7 goes to 0, and left from 0 goes to
                    // 7.
                    m_selectIndex = m_selectIndex == m_itemBoxes.Count - 1 ? 0 : m_selectIndex + 1;
                }
                if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed))
                {
                    m_selectIndex = m_selectIndex == 0 ? m_itemBoxes.Count - 1 : m_selectIndex - 1;
                }
                // Only a moving mouse changes the selection, so a still cursor does not undo a key
                // press.
                if (Input.Mouse.PositionDelta != Vector2.Zero)
                {
                    int mouseHover;
                    if ((mouseHover = GetMouseHoverIndex()) >= 0)
                    {
                        m_selectIndex = mouseHover;
                    }
                }

                for (int i = 0; i < m_itemBoxes.Count; i++)
                {
                    if (m_itemBoxes[i].Item != null)
                    {
                        m_itemBoxes[i].Item.Selected = (i == m_selectIndex);
                    }
                }
                if (m_selectIndex != prevSelected)
                {
                    UpdateInfoCard();
                    Audio.PlaySound(SfxEnum.UI_Hover, 0.2f);
                }

                switch (m_openState)
                {
                    case OpenState.Passive:
                        if (GameInput.GetInput(GameInput.SpecialInput.InventoryPressed))
                        {
                            Close();
                        }
                        break;

                    case OpenState.Selecting:
                        if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)
                            || (Input.Mouse.LeftClicked && m_itemBoxes[m_selectIndex].MouseHover()))
                        {
                            // Read before Close. It stays null for an empty slot, and the event
                            // still goes out with null.
                            HeirloomData selectedHeirloom = null;
                            if (m_itemBoxes[m_selectIndex].Item != null)
                            {
                                selectedHeirloom = (HeirloomData)m_itemBoxes[m_selectIndex].Item.ItemData;
                            }
                            Close();
                            if (selectedHeirloom != null)
                            {
                                Audio.PlaySound(SfxEnum.UI_ItemUse, 0.6f);
                            }
                            // An object requester takes precedence; otherwise the requesting
                            // sequence gets the answer.
                            if (m_request.Requester != null)
                            {
                                EventManager.FireEvent(new HeirloomGivenEvent(m_request.Requester, selectedHeirloom));
                            }
                            else if (m_request.RequesterSequence != null)
                            {
                                EventManager.FireEvent(new HeirloomGivenEvent(m_request.RequesterSequence, selectedHeirloom));
                            }
                            // Clearing the request and returning to Passive makes the next open a
                            // plain browse.
                            m_request = null;
                            m_openState = OpenState.Passive;
                        }
                        break;
                }
            }
        }
    }
}
