/*
 * Runs the child's pause panel. It slides in from off screen, rebuilds the toy equip slots and
 * fills them and the bag slots from inventory on each opening, and writes the slots' contents back
 * to inventory on closing. Selection is one integer index over the equip slots followed by the bag
 * slots. Mouse hover and directional input both move it through SetSelectIndex, which places the
 * highlight box and the item tooltip. Confirm picks up the selected icon and a second confirm
 * drops it; while held, the icon follows the highlight. Elements are registered in m_menuElements
 * with an offset that is added to the menu position.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.inventory;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace DadQuest.src.hud
{
    public class ChildPauseMenu : HudMenu
    {
        private BorderBox m_backBox;
        private BorderBox m_nameBox;
        private TextBox m_name;
        private TextBox m_level;
        private Box m_expBarBack;
        private Box m_expBarFront;
        private Sprite m_childSprite;

        private DQGameObject m_toyTab;

        /// <summary>
        /// Bag grid shape shared by the slot layout in CreateToyTab and the keyboard navigation in
        /// DirectionalInput; navigation treats the bag as NUM_TOYBAGROWS rows of NUM_TOYBAGCOLUMNS.
        /// </summary>
        private int NUM_TOYBAGCOLUMNS = 5;
        private int NUM_TOYBAGSLOTS = 20;
        private int NUM_TOYBAGROWS = 4;

        /// <summary>
        /// Bag slots are created once in CreateToyTab. Equip slots are thrown away and rebuilt on
        /// every opening.
        /// </summary>
        private List<ItemIconBox> m_toyBagSlots;
        private List<ItemIconBox> m_toyEquipSlots;

        private ItemInfoCard m_toolTip;
        /// <summary>
        /// Item data the tooltip was last built for, so moving the highlight back onto the same
        /// item does not rebuild the card.
        /// </summary>
        private ItemData m_selectedItem;

        private DQGameObject m_selectBox;
        /// <summary>
        /// Indices 0 to NumToyEquipSlots-1 are equip slots; higher indices are bag slots in
        /// row-major order, starting at NumToyEquipSlots. It is kept across openings.
        /// </summary>
        private int m_selectIndex = 0;
        /// <summary>
        /// Last bag row the highlight was in, so stepping right from the equip slots returns to
        /// that row instead of the top one.
        /// </summary>
        private int m_prevBagRow = 0;

        /// <summary>
        /// Icon picked up with confirm and not yet dropped; null when nothing is held.
        /// </summary>
        private DraggableItemIcon m_draggingItem = null;

        /// <summary>
        /// A panel that slides in from the right: the child's name, portrait, level, experience
        /// bar and toy equip slots on the left, and the toy bag on the right.
        /// </summary>
        public ChildPauseMenu() : base("childPauseMenu")
        {
            m_backBox = new BorderBox(new Point(560, 290), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
            AddComponent(m_backBox);

            m_nameBox = new BorderBox(new Point(240, 40), Assets.GetTexture2D(TextureEnum.Border_Black_0), new Point(16, 16));
            m_nameBox.Offset = new Vector2(16, 16);
            AddComponent(m_nameBox);
            m_name = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), Flags.GetString(FlagType.PlayerChildName), Color.Black);
            m_name.Size = m_nameBox.Size.ToVector2();
            m_name.Offset = m_nameBox.Offset;
            m_name.Alignment = Alignment.Center;
            AddComponent(m_name);

            m_childSprite = new Sprite(ChildStats.Child.GetTexture());
            m_childSprite.CenterOrigin();
            m_childSprite.Scale = Vector2.One * 2;
            m_childSprite.Offset = new Vector2(110, 100);
            AddComponent(m_childSprite);

            m_level = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
            m_level.Size = new Vector2(64, 32);
            m_level.Offset = new Vector2(192, 84);
            m_level.Alignment = Alignment.Center;
            AddComponent(m_level);

            m_expBarBack = new Box(new Point(220, 10), new Color(40, 40, 40), new Vector2(26, 250));
            AddComponent(m_expBarBack);
            // Fill bar starts zero wide over the 220-wide dark backing; UpdateStats sets its width
            // from experience progress.
            m_expBarFront = new Box(new Point(0, 10), new Color(255, 214, 64), new Vector2(26, 250));
            AddComponent(m_expBarFront);

            CreateToyTab(new Vector2(290, 24));
            // Built on each opening from the number of equip slots (UpdateToyBoxes).
            m_toyEquipSlots = new List<ItemIconBox>();

            m_selectBox = new DQGameObject();
            m_selectBox.AddComponent(new BorderBox(new Point(70, 70), Assets.GetTexture2D(TextureEnum.Border_Select_0), new Point(8, 8)));
            // Registered at a zero offset; SetSelectIndex overwrites this entry with the selected
            // slot's offset.
            m_menuElements.Add(m_selectBox, Vector2.Zero);

            // Starts 16 pixels past the right edge of the screen so the panel can slide in to its
            // open position.
            Position = new Vector2(Screen.Width + 16, 80);
            SetOpenPosition(new Vector2(200, 80));
        }

        private void ChildButtonPressed()
        {

        }

        /// <summary>
        /// Handler for equip slots: an icon placed there is drawn at full size and grows to 1.5
        /// when selected. Null means the slot was emptied, so there is nothing to rescale.
        /// </summary>
        private void ItemEquipped(ItemIconBox _box, ItemIcon _itemIcon)
        {
            if (_itemIcon != null)
            {
                _itemIcon.ScaleIdle = 1f;
                _itemIcon.ScaleSelected = 1.5f;
            }
        }

        /// <summary>
        /// Handler for bag slots: icons there are drawn at 0.75 and grow only to full size when
        /// selected.
        /// </summary>
        private void ItemBox_ItemChanged(ItemIconBox _box, ItemIcon _itemIcon)
        {
            if (_itemIcon != null)
            {
                _itemIcon.ScaleIdle = 0.75f;
                _itemIcon.ScaleSelected = 1f;
            }
        }

        public override void Added()
        {
            base.Added();
        }

        public override void Update()
        {
            base.Update();

            // Selection and dragging run only once the panel has finished sliding in.
            if ((MenuState)m_menuControl.CurrentState == MenuState.Open)
            {
                // Built in the same order as the selection index (equip slots first, then bag
                // slots), so allSlots[m_selectIndex] is the selected slot.
                List<ItemIconBox> allSlots = new List<ItemIconBox>(m_toyEquipSlots);
                allSlots.AddRange(m_toyBagSlots);

                // Hover only counts when the mouse moved this frame, so a still cursor does not
                // undo keyboard selection. If several slots report hover, the last one in the list
                // wins.
                if (Input.Mouse.PositionDelta != Vector2.Zero)
                {
                    for (int i = 0; i < allSlots.Count; i++)
                    {
                        if (allSlots[i].MouseHover())
                        {
                            SetSelectIndex(i);
                        }
                    }
                }

                DirectionalInput();

                if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
                {
                    if (m_draggingItem == null)
                    {
                        ItemIconBox box = allSlots[m_selectIndex];

                        if (box.Item != null)
                        {
                            // Icons created by PopulateToySlots are DraggableItemIcon, which is
                            // what makes this cast hold.
                            DraggableItemIcon draggableItem = (DraggableItemIcon)box.Item;
                            draggableItem.DragBox.StartDrag(draggableItem.Position.ToPoint());
                            m_draggingItem = draggableItem;
                        }
                    }
                    else
                    {
                        m_draggingItem.Drop();
                        m_draggingItem = null;
                    }
                }

                if (m_draggingItem != null)
                {
                    // The held icon is moved to the highlight each frame, so keyboard navigation
                    // carries it from slot to slot.
                    m_draggingItem.Position = m_selectBox.Position;
                }
            }
        }

        /// <summary>
        /// Turns the selection into a column x that runs across the equip slots and then the bag
        /// columns, plus a bag row y, and moves the selection one step per pressed direction. Up
        /// and down only act inside the bag.
        /// </summary>
        private void DirectionalInput()
        { 
            int numEquipSlots = Flags.GetInt(FlagType.NumToyEquipSlots);
            
            int x = 0, y = 0;

            bool inBag = m_selectIndex > numEquipSlots - 1;

            if (inBag)
            {
                // Example with 3 equip slots and index 10: bag index 7 gives x = 7 % 5 + 3 = 5 and
                // y = 7 / 5 = 1.
                x = ((m_selectIndex - numEquipSlots) % NUM_TOYBAGCOLUMNS) + numEquipSlots;
                y = (m_selectIndex - numEquipSlots) / NUM_TOYBAGCOLUMNS;
                m_prevBagRow = y;
            }
            else
            {
                x = m_selectIndex;
            }

            if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed))
            {
                // From the first bag column, left jumps to the last equip slot instead of wrapping
                // to the previous bag row.
                if (x == numEquipSlots)
                {
                    SetSelectIndex(numEquipSlots - 1);
                }
                else if (x > 0)
                {
                    SetSelectIndex(m_selectIndex - 1);
                }
            }

            // Right stops at the last bag column (x = columns + equip slots - 1).
            if (GameInput.GetInput(GameInput.SpecialInput.RightPressed) && x < NUM_TOYBAGCOLUMNS + numEquipSlots - 1)
            {
                if (x == numEquipSlots - 1)
                {
                    // From the last equip slot, right enters the first bag column on the
                    // remembered row. With 3 equip slots and row 2, that is index 3 + 2 * 5 = 13.
                    SetSelectIndex(numEquipSlots + (m_prevBagRow * NUM_TOYBAGCOLUMNS));
                }
                else
                {
                    SetSelectIndex(m_selectIndex + 1);
                }
            }

            if (inBag)
            {
                if (GameInput.GetInput(GameInput.SpecialInput.DownPressed) && y < NUM_TOYBAGROWS - 1)
                {
                    SetSelectIndex(m_selectIndex + NUM_TOYBAGCOLUMNS);
                }

                if (GameInput.GetInput(GameInput.SpecialInput.UpPressed) && y > 0)
                {
                    SetSelectIndex(m_selectIndex - NUM_TOYBAGCOLUMNS);
                }
            }
        }

        /// <summary>
        /// Selects a slot by unified index. It moves and resizes the highlight around the slot,
        /// then shows the tooltip for the slot's icon, or hides it when the slot is empty or an
        /// icon is being dragged.
        /// </summary>
        internal void SetSelectIndex(int _index)
        {
            m_selectIndex = _index;

            int numEquipSlots = Flags.GetInt(FlagType.NumToyEquipSlots);
            ItemIconBox box = _index < numEquipSlots ? m_toyEquipSlots[_index] : m_toyBagSlots[_index - numEquipSlots];
            // Drawn one layer below the slot.
            m_selectBox.RenderLayer = box.RenderLayer - 1;
            
            BorderBox boxComp = m_selectBox.GetComponent<BorderBox>();
            boxComp.Size = box.Size + new Point(6, 6);
            // Slots are centred on their position, so the highlight (slot size plus 3 pixels per
            // side) is centred by offsetting it by minus half its size.
            boxComp.Offset = -boxComp.Size.ToVector2() * 0.5f;

            // Copies the slot's offset into the highlight's own entry and places the highlight at
            // that offset plus the menu position.
            m_selectBox.Position = (m_menuElements[m_selectBox] = m_menuElements[box]) + Position;
            
            DraggableItemIcon item = null;

            if (m_draggingItem == null && box.Item != null)
            {
                item = (DraggableItemIcon)box.Item;

                // The card is only rebuilt when the item changes; otherwise only its placement is
                // refreshed.
                if (m_selectedItem != item.ItemData)
                {
                    m_toolTip.Init(item.ItemData);
                }

                m_toolTip.RenderLayer = item.RenderLayer - 1;
                m_selectedItem = item.ItemData;
                m_toolTip.Visible = true;

                // Slot centre plus half its size is the slot's lower-right corner, where the
                // tooltip's top-left goes.
                Vector2 topCorner = m_selectBox.Position + (box.Size.ToVector2() * 0.5f);

                // Shifts the card back by however far it would run off screen. If Screen.Width
                // were 1024, with the corner at x 900 and a 320-wide card, it overflows by 196, so
                // x becomes 704.
                float x = topCorner.X - Math.Max(0, (topCorner.X + m_toolTip.Size.X) - Screen.Width);
                float y = topCorner.Y - Math.Max(0, (topCorner.Y + m_toolTip.Size.Y) - Screen.Height);
                m_toolTip.Position = new Vector2(x, y);
            }
            else
            {
                m_toolTip.Visible = false;
            }
        }

        /// <summary>
        /// Builds the bag backing box and one bag slot per entry of Inventory.MyToyBag, laid out in
        /// rows of NUM_TOYBAGCOLUMNS, and creates the shared tooltip card. The constructor calls
        /// it, so the bag slots and tooltip exist before any Update.
        /// </summary>
        public void CreateToyTab(Vector2 tabPosition)
        {
            m_toyTab = new DQGameObject();
            BorderBox backingBox = new BorderBox(new Point(254, 245), Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
            backingBox.Offset = new Vector2(0, 0);
            m_toyTab.AddComponent(backingBox);

            m_menuElements.Add(m_toyTab, tabPosition);

            // Create the toy bag slots.
            Point toyBoxSize = new Point(52, 52);
            Point toyBoxPadding = new Point(8, 8);
            int numToyBagSlots = Inventory.MyToyBag.Length;
            m_toyBagSlots = new List<ItemIconBox>(numToyBagSlots);

            // Five 52-wide slots with 8 padding: 5 * 60 - 4 = 296, wider than the 254 backing box,
            // so start x is (254 - 296) / 2 = -21.
            float toyBagWidth = (NUM_TOYBAGCOLUMNS * (toyBoxSize.X + toyBoxPadding.X)) - (toyBoxPadding.X/2);
            Vector2 start = new Vector2((backingBox.Size.X-toyBagWidth) / 2, 8);
            // Half a slot is added because slots are drawn centred on their position.
            Vector2 position = tabPosition + start + toyBoxSize.ToVector2() / 2;
            for (int i = 0; i < numToyBagSlots; i++)
            {
                int xx = i % NUM_TOYBAGCOLUMNS;
                int yy = i / NUM_TOYBAGCOLUMNS;

                ItemIconBox box = new ItemIconBox(toyBoxSize, ItemType.Toy);
                box.ItemChanged += ItemBox_ItemChanged;
                m_menuElements.Add(box, position + new Vector2(xx * (toyBoxSize.X + toyBoxPadding.X), yy * (toyBoxSize.Y + toyBoxPadding.Y)));
                m_toyBagSlots.Add(box);
            }

            // Create the tool tip
            m_toolTip = new ItemInfoCard();
            // Registered at a zero offset; SetSelectIndex sets its real position directly.
            m_menuElements.Add(m_toolTip, Vector2.Zero);
        }

        /// <summary>
        /// Shows or hides the bag backing and slots, and also switches them on or off. Slot icons
        /// follow through ItemIconBox's Visible and Active setters.
        /// </summary>
        public void ToggleToyBag(bool _visible)
        {
            m_toyTab.Visible = m_toyTab.Active = _visible;

            for (int i = 0; i < m_toyBagSlots.Count; i++)
            {
                m_toyBagSlots[i].Visible = m_toyBagSlots[i].Active = _visible;
            }
        }

        public void UpdateStats()
        {
            if (ChildStats.Child != null)
            {
                m_level.Text = ChildStats.Child.Level.ToString();

                float exp = ChildStats.Child.ExpPercentage;
                // Ceiling keeps any nonzero progress visible: 0.5 gives 110 pixels, and 0.001
                // gives ceil(0.22) = 1 pixel.
                int barWidth = (int)Math.Ceiling(m_expBarBack.Size.X * exp);
                m_expBarFront.Size = new Point(barWidth, m_expBarBack.Size.Y);

                m_childSprite.SourceTexture = ChildStats.Child.GetTexture();
                m_childSprite.CenterOrigin();
            }
        }

        /// <summary>
        /// Opening rebuilds the whole panel from inventory and flags. Closing drops any held icon
        /// and saves the slots back to inventory.
        /// </summary>
        public override void GoToState(MenuState _state)
        {
            base.GoToState(_state);

            if (_state == MenuState.Opening)
            {
                // Old icons must be removed while the previous equip slots still exist, because
                // UpdateToyBoxes clears that list. The slots are then rebuilt before being filled,
                // and the cursor is placed after the icons exist so the tooltip can read them.
                RemoveAllItemIcons();

                UpdateToyBoxes();

                PopulateToySlots();

                InitCursor();

                AddMenuElementsToScene();

                UpdateStats();

                ToggleToyBag(Flags.GetBool(FlagType.ToyBagUnlocked));
            }
            else if (_state == MenuState.Closing)
            {
                // A held icon is dropped first so it lands in a slot before LockItemPositions
                // reads the slots.
                if (m_draggingItem != null)
                {
                    m_draggingItem.Drop();
                    m_draggingItem = null;
                }

                LockItemPositions();
            }

            // The tooltip only stays visible while the panel is fully open.
            if (_state != MenuState.Open)
            {
                m_toolTip.Visible = false;
            }
        }

        #region EQUIP SLOTS METHODS

        /// <summary>
        /// With the bag locked, the highlight is hidden and no slot or tooltip is selected.
        /// Otherwise the stored index is selected again to refresh the highlight and tooltip.
        /// </summary>
        private void InitCursor()
        {
            if (!Flags.GetBool(FlagType.ToyBagUnlocked))
            {
                m_selectBox.Visible = false;
                return;
            }

            m_selectBox.Visible = true;

            SetSelectIndex(m_selectIndex);
        }

        private void UpdateToyBoxes()
        {
            int numEquipSlots = Flags.GetInt(FlagType.NumToyEquipSlots);

            if (m_toyEquipSlots == null)
            {
                m_toyEquipSlots = new List<ItemIconBox>(numEquipSlots);
            }

            // Old equip slots are taken out of both the element map and the scene before the list
            // is emptied.
            for (int i = 0; i < m_toyEquipSlots.Count; i++)
            {
                m_menuElements.Remove(m_toyEquipSlots[i]);
                Scene.RemoveGameObject(m_toyEquipSlots[i]);
            }

            m_toyEquipSlots.Clear();

            Vector2 firstSlotPos = new Vector2(110, 196);
            Point size = new Point(64, 64);

            // Centres the row around x 110 with a 66-pixel step. With 3 slots the shift is (2 *
            // 66) / 2 = 66, giving x 44, 110 and 176.
            firstSlotPos -= Vector2.UnitX * (((numEquipSlots-1) * (size.X + 2)) / 2);

            for (int i = 0; i < numEquipSlots; i++)
            {
                ItemIconBox box = new ItemIconBox(size, ItemType.Toy);
                box.ItemChanged += ItemEquipped;
                m_menuElements.Add(box, firstSlotPos + new Vector2(i * (size.X + 2), 0));
                m_toyEquipSlots.Add(box);
            }
        }

        /// <summary>
        /// Creates an icon for each non-null toy. Equipped toy i goes in equip slot i and bag toy i
        /// goes in bag slot i, so the inventory arrays index the same way as the slot lists. Each
        /// icon is placed at its slot's offset.
        /// </summary>
        private void PopulateToySlots()
        {
            Debug.Log("--Adding toys--");
            if (Inventory.MyEquippedToys != null)
            {
                Debug.Log("Toy equip slots: " + Inventory.MyEquippedToys.Length);

                for (int i = 0; i < Inventory.MyEquippedToys.Length; i++)
                {
                    if (Inventory.MyEquippedToys[i] != null)
                    {
                        DraggableItemIcon item = new DraggableItemIcon(Inventory.MyEquippedToys[i], m_toyEquipSlots[i]);
                        
                        m_menuElements.Add(item, m_menuElements[m_toyEquipSlots[i]]);
                    }
                }
            }
            
            if (Inventory.MyToyBag != null)
            {
                Debug.Log("Toy bag slots: " + Inventory.MyToyBag.Length);

                for (int i = 0; i < Inventory.MyToyBag.Length; i++)
                {
                    if (Inventory.MyToyBag[i] != null)
                    {
                        ToyData toy = Inventory.MyToyBag[i];
                        Debug.Log(toy.Name);
                        DraggableItemIcon item = new DraggableItemIcon(toy, m_toyBagSlots[i]);
                        // Bag icons are sized explicitly at 0.75 idle and full size when selected.
                        item.ScaleIdle = 0.75f;
                        item.ScaleSelected = 1;
                        m_menuElements.Add(item, m_menuElements[m_toyBagSlots[i]]);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every icon from the element map and the scene and empties every slot. Clearing a
        /// slot raises ItemChanged with null, which both handlers ignore.
        /// </summary>
        public void RemoveAllItemIcons()
        {
            Debug.Log("--Removing Icons--");
            // Destroy any old toys
            for (int i = 0; i < m_toyEquipSlots.Count; i++)
            {
                if (m_toyEquipSlots[i].Item != null)
                {
                    ItemIcon icon = m_toyEquipSlots[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_toyEquipSlots[i].Item = null;
            }

            for (int i = 0; i < m_toyBagSlots.Count; i++)
            {
                if (m_toyBagSlots[i].Item != null)
                {
                    ItemIcon icon = m_toyBagSlots[i].Item;
                    m_menuElements.Remove(icon);
                    Scene.RemoveGameObject(icon);
                }
                m_toyBagSlots[i].Item = null;
            }
        }

        /// <summary>
        /// Empties the equipped toys and the bag in inventory, then refills both from whatever icon
        /// each slot holds, at that slot's index. Each icon's stored offset is snapped to its slot
        /// so it sits there while the panel slides.
        /// </summary>
        public void LockItemPositions()
        {
            Debug.Log("--Locking Item Position--");
            Inventory.UnequipAllToys();
            Inventory.RemoveAllToysFromBag();

            for (int i = 0; i < m_toyEquipSlots.Count; i++)
            {
                if (m_toyEquipSlots[i].Item != null)
                {
                    m_menuElements[m_toyEquipSlots[i].Item] = m_menuElements[m_toyEquipSlots[i]];

                    ToyData toyData = (ToyData)m_toyEquipSlots[i].Item.ItemData;
                    Inventory.EquipToy(toyData, i);
                }
            }

            for (int i = 0; i < m_toyBagSlots.Count; i++)
            {
                if (m_toyBagSlots[i].Item != null)
                {
                    m_menuElements[m_toyBagSlots[i].Item] = m_menuElements[m_toyBagSlots[i]];

                    ToyData toyData = (ToyData)m_toyBagSlots[i].Item.ItemData;
                    Inventory.AddToyToBag(toyData, i);

                    Console.WriteLine(toyData.Name);
                }
            }
        }

        #endregion
    }
}
