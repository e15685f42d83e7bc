/*
 * Shows and edits the player's equipment as a pause menu with three areas: dad heirloom slots,
 * child toy slots and a toy bag grid. Each area gets as many slots as its Inventory array had when
 * the menu was built. Each time the menu opens, it pauses the game, hides the HUD, discards old
 * item icons and creates new ones from the Inventory arrays, placing each icon at the offset of
 * the slot with the same index. While the menu is open, a pulsing select box steps through the
 * slots. When closing starts, LockItemPositions clears the Inventory and rebuilds it from the icon
 * each slot now holds, so changes made in the slots reach the Inventory only then.
 */
using System;
using System.Collections.Generic;

using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.inventory;
using System.Linq;

namespace DadQuest.src.hud {
    // Displays the status of the players items
    public class InventoryMenu : HudMenu {
        /// <summary>
        /// Four panels share one border texture with 8x8 corners; the dad, child and bag panels sit
        /// 16 pixels down inside the back panel.
        /// </summary>
        private BorderBox m_backBox;
        private BorderBox m_inventoryBox;
        private BorderBox m_childBox;
        private BorderBox m_dadBox;

        /// <summary>
        /// Drawn around the slot at m_selectIndex, which indexes m_allItemSlots rather than any
        /// single slot list.
        /// </summary>
        private BorderBox m_selectBox;
        private int m_selectIndex;

        private AnimatedSprite m_dadPortrait;
        private Sprite m_childPortrait;
        private TextBox m_childName;
        private GravelDisplay m_gravelDisplay;

        /// <summary>
        /// When set, this icon follows the centre of the select box on each frame the menu is open.
        /// </summary>
        private ItemIcon m_selectedItem;

        #region Item Slots
        /// <summary>
        /// Each slot list is kept separately so that slot index i always matches index i of its
        /// Inventory array, in both PopulateItemSlots and LockItemPositions.
        /// </summary>
        private List<ItemIconBox> m_heirloomEquipSlots;

        private List<ItemIconBox> m_toyBagSlots;
        private List<ItemIconBox> m_toyEquipSlots;
        private List<ItemIconBox> m_allItemSlots;
        #endregion Item Slots

        /// <summary>
        /// A panel rising from below: the dad with his heirloom slots, the child with its name and
        /// toy slots, and the toy bag grid with the gravel count.
        /// </summary>
        public InventoryMenu() : base("inventoryMenu") {
            Texture2D border = Assets.GetTexture2D(TextureEnum.Border_HeirloomBox);
            Point corner = new Point(8, 8);
            // The back box is 736x410 and holds the dad panel at x 16, the child panel at 184 and
            // the bag panel at 360, each 378 tall.
            m_backBox = new BorderBox(new Point(736, 410), border, corner);
            m_dadBox = new BorderBox(new Point(160, 378), border, corner) { Offset = new Vector2(16, 16) };
            m_childBox = new BorderBox(new Point(160, 378), border, corner) { Offset = new Vector2(184, 16) };
            m_inventoryBox = new BorderBox(new Point(360, 378), border, corner) { Offset = new Vector2(360, 16) };
            AddComponent(m_backBox);
            AddComponent(m_dadBox);
            AddComponent(m_childBox);
            AddComponent(m_inventoryBox);

            // The dad's player texture is cut into 64x64 frames, drawn at double size and centred
            // at x 96, the middle of the dad panel.
            m_dadPortrait = new AnimatedSprite(DadStats.Dad.GetPlayerTexture(), 64, 64);
            m_dadPortrait.CenterOrigin();
            m_dadPortrait.Scale = Vector2.One * 2;
            m_dadPortrait.Offset = new Vector2(96, 120);
            AddComponent(m_dadPortrait);

            // Its texture is set each time the menu's elements join the scene.
            m_childPortrait = new Sprite(null);
            m_childPortrait.Scale = Vector2.One * 2;
            m_childPortrait.Offset = new Vector2(264, 170);
            AddComponent(m_childPortrait);

            m_childName = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
            m_childName.Size = new Vector2(160, 32);
            m_childName.Offset = new Vector2(184, 184);
            m_childName.Alignment = Alignment.Center;
            AddComponent(m_childName);

            Point slotSize = new Point(64, 64);
            m_heirloomEquipSlots = new List<ItemIconBox>();
            // Slot counts are fixed here, and a null array gives no slots. PopulateItemSlots later
            // indexes slots by Inventory array index, so it relies on the arrays not having grown
            // since this point.
            int heirloomSlots = Inventory.MyEquippedHeirlooms != null ? Inventory.MyEquippedHeirlooms.Length : 0;
            for (int i = 0; i < heirloomSlots; i++) {
                ItemIconBox slot = new ItemIconBox(slotSize, ItemType.Heirloom);
                // Slots are centred on x 96, 72 apart. With three slots, i minus 1 gives x 24, 96
                // and 168; with two, the half step gives 60 and 132.
                m_menuElements.Add(slot, new Vector2(96 + (i - (heirloomSlots - 1) / 2f) * 72, 270));
                m_heirloomEquipSlots.Add(slot);
            }

            m_toyEquipSlots = new List<ItemIconBox>();
            int toySlots = Inventory.MyEquippedToys != null ? Inventory.MyEquippedToys.Length : 0;
            for (int i = 0; i < toySlots; i++) {
                ItemIconBox slot = new ItemIconBox(slotSize, ItemType.Toy);
                // Uses the same centring as the heirloom slots, but around x 264, the middle of
                // the child panel.
                m_menuElements.Add(slot, new Vector2(264 + (i - (toySlots - 1) / 2f) * 72, 270));
                m_toyEquipSlots.Add(slot);
            }

            // The bag fills a grid five slots wide.
            m_toyBagSlots = new List<ItemIconBox>();
            int bagSlots = Inventory.MyToyBag != null ? Inventory.MyToyBag.Length : 0;
            for (int i = 0; i < bagSlots; i++) {
                ItemIconBox slot = new ItemIconBox(slotSize, ItemType.Toy);
                // Slot 7 lands in column 2, row 1: x = 404 + 2*68 = 540 and y = 60 + 68 = 128,
                // inside the bag panel that starts at x 360.
                m_menuElements.Add(slot, new Vector2(360 + 44 + (i % 5) * 68, 16 + 44 + (i / 5) * 68));
                m_toyBagSlots.Add(slot);
            }

            // The slots are joined in this order: heirlooms, then equipped toys, then the bag.
            // Keyboard navigation follows this order, moving from the last heirloom slot to the
            // first toy slot.
            m_allItemSlots = new List<ItemIconBox>(m_heirloomEquipSlots);
            m_allItemSlots.AddRange(m_toyEquipSlots);
            m_allItemSlots.AddRange(m_toyBagSlots);

            m_gravelDisplay = new GravelDisplay();
            m_menuElements.Add(m_gravelDisplay, new Vector2(380, 340));

            // The 80x80 frame is a bit larger than a 64 slot; Update moves and resizes it on every
            // open frame.
            m_selectBox = new BorderBox(new Point(80, 80), Assets.GetTexture2D(TextureEnum.Border_Select_0), corner);
            AddComponent(m_selectBox);

            // The menu starts just below the bottom of the screen, so it is out of view until it
            // opens.
            Position = new Vector2(32, Screen.Height);
            SetOpenPosition(new Vector2(32, 20));
        }

        /// <summary>
        /// Returns a new list of the heirloom slots holding no icon, in slot order; the list is
        /// empty when every slot is filled.
        /// </summary>
        public List<ItemIconBox> OpenHeirloomEquipSlots {
            get {
                List<ItemIconBox> returnList = new List<ItemIconBox>();
                int count = m_heirloomEquipSlots.Count;
                for(int i = 0; i < count; i++) {
                    ItemIconBox slot = m_heirloomEquipSlots[i];
                    if (slot.Item == null) { returnList.Add(slot); }
                }
                return returnList;
            }
        }

        /// <summary>
        /// Works the same way as OpenHeirloomEquipSlots, but over the toy bag slots.
        /// </summary>
        public List<ItemIconBox> OpenToyBagSlots {
            get {
                List<ItemIconBox> returnList = new List<ItemIconBox>();
                int count = m_toyBagSlots.Count;
                for(int i = 0; i < count; i++) {
                    ItemIconBox slot = m_toyBagSlots[i];
                    if (slot.Item == null) { returnList.Add(slot); }
                }
                return returnList;
            }
        }

        /// <summary>
        /// Works the same way as OpenHeirloomEquipSlots, but over the equipped toy slots.
        /// </summary>
        public List<ItemIconBox> OpenToyEquipSlots {
            get {
                List<ItemIconBox> returnList = new List<ItemIconBox>();
                int count = m_toyEquipSlots.Count;
                for(int i = 0; i < count; i++) {
                    ItemIconBox slot = m_toyEquipSlots[i];
                    if (slot.Item == null) { returnList.Add(slot); }
                }
                return returnList;
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent) {
            base.HandleEvent(_gameEvent);
        }

        /// <summary>
        /// Takes every icon out of both the element map and the scene and leaves every slot empty.
        /// The Inventory is not touched, so icons can be rebuilt from it afterwards.
        /// </summary>
        public void RemoveAllItemIcons() {
            for(int i = 0; i < m_heirloomEquipSlots.Count; i++) {
                if (m_heirloomEquipSlots[i].Item != null) {
                    ItemIcon item = m_heirloomEquipSlots[i].Item;
                    m_menuElements.Remove(item);
                    Scene.RemoveGameObject(item);
                }
                m_heirloomEquipSlots[i].Item = null;
            }

            for(int i = 0; i < m_toyEquipSlots.Count; i++) {
                if (m_toyEquipSlots[i].Item != null) {
                    ItemIcon item = m_toyEquipSlots[i].Item;
                    m_menuElements.Remove(item);
                    Scene.RemoveGameObject(item);
                }
                m_toyEquipSlots[i].Item = null;
            }

            for(int i = 0; i < m_toyBagSlots.Count; i++) {
                if (m_toyBagSlots[i].Item != null) {
                    ItemIcon item = m_toyBagSlots[i].Item;
                    m_menuElements.Remove(item);
                    Scene.RemoveGameObject(item);
                }
                m_toyBagSlots[i].Item = null;
            }
        }

        /// <summary>
        /// Creates one icon for each non-null Inventory entry, tied to the slot with the same index
        /// and placed at that slot's stored offset; a null entry leaves its slot empty. It also
        /// refreshes the gravel count and the child's name. It must follow RemoveAllItemIcons, or
        /// icons from a previous opening would stay alongside the new ones.
        /// </summary>
        public void PopulateItemSlots() {
            if (Inventory.MyEquippedHeirlooms != null) {
                for(int i = 0; i < Inventory.MyEquippedHeirlooms.Length; i++) {
                    if (Inventory.MyEquippedHeirlooms[i] != null) {
                        ItemIcon item = new ItemIcon(Inventory.MyEquippedHeirlooms[i], m_heirloomEquipSlots[i]);
                        m_menuElements.Add(item, m_menuElements[m_heirloomEquipSlots[i]]);
                    }
                }
            }

            if (Inventory.MyEquippedToys != null) {
                for(int i = 0; i < Inventory.MyEquippedToys.Length; i++) {
                    if (Inventory.MyEquippedToys[i] != null) {
                        ItemIcon item = new ItemIcon(Inventory.MyEquippedToys[i], m_toyEquipSlots[i]);
                        m_menuElements.Add(item, m_menuElements[m_toyEquipSlots[i]]);
                    }
                }
            }

            if (Inventory.MyToyBag != null) {
                for(int i = 0; i < Inventory.MyToyBag.Length; i++) {
                    if (Inventory.MyToyBag[i] != null) {
                        ItemIcon item = new ItemIcon(Inventory.MyToyBag[i], m_toyBagSlots[i]);
                        m_menuElements.Add(item, m_menuElements[m_toyBagSlots[i]]);
                    }
                }
            }

            m_gravelDisplay.Gravel = DadStats.Dad.Gravel;

            m_childName.Text = Flags.GetString(FlagType.PlayerChildName);
        }

        /// <summary>
        /// Rebuilds the Inventory from the slots: each icon is snapped to its slot's offset and its
        /// data is placed at that slot's index. For example, a toy moved from bag slot 3 to toy
        /// slot 0 ends up only as equipped toy 0, because the bag was emptied first.
        /// </summary>
        public void LockItemPositions() {
            // Equip slots
            Inventory.UnequipAllHeirlooms(); // Unequip all heirlooms to prevent duplicates
            Inventory.UnequipAllToys(); // Unequip all toys to prevent duplicates
            Inventory.RemoveAllToysFromBag(); // Remove all toys in bag

            // Populate heirlooms
            for(int i = 0; i < m_heirloomEquipSlots.Count; i++) {
                if (m_heirloomEquipSlots[i].Item != null) {
                    // Snaps the icon back onto its slot's offset, so an icon left at any other
                    // position is put back on its slot.
                    m_menuElements[m_heirloomEquipSlots[i].Item] = m_menuElements[m_heirloomEquipSlots[i]];
                    Inventory.EquipHeirloom((HeirloomData) m_heirloomEquipSlots[i].Item.ItemData, i);
                }
            }
            // Populate toys
            for(int i = 0; i < m_toyEquipSlots.Count; i++) {
                if (m_toyEquipSlots[i].Item != null) {
                    m_menuElements[m_toyEquipSlots[i].Item] = m_menuElements[m_toyEquipSlots[i]];
                    Inventory.EquipToy((ToyData) m_toyEquipSlots[i].Item.ItemData, i);
                }
            }

            // ToyBag slots
            for(int i = 0; i < m_toyBagSlots.Count; i++) {
                if (m_toyBagSlots[i].Item != null) {
                    m_menuElements[m_toyBagSlots[i].Item] = m_menuElements[m_toyBagSlots[i]];
                    Inventory.AddToyToBag((ToyData) m_toyBagSlots[i].Item.ItemData, i);
                }
            }
        }

        /// <summary>
        /// Removes an icon's item from the Inventory based on the type of slot the icon sits in,
        /// then drops the icon from the menu and the scene. A toy is removed from both the equipped
        /// set and the bag, since it may be in either.
        /// </summary>
        public void SendItemHome(ItemIcon _itemIcon) {
            if (_itemIcon.ItemBox.ItemType == ItemType.Heirloom) {
                Inventory.UnequipHeirloom((HeirloomData) _itemIcon.ItemData);
            } else {
                Inventory.UnequipToy((ToyData) _itemIcon.ItemData, false);
                Inventory.RemoveToyFromBag((ToyData) _itemIcon.ItemData);
            }
            m_menuElements.Remove(_itemIcon);
            Scene.RemoveGameObject(_itemIcon);
        }

        /// <summary>
        /// Opening has to rebuild icons before AddMenuElementsToScene so the new icons join the
        /// scene. Closing writes the slots back to the Inventory, and Closed undoes the pause and
        /// the hidden HUD.
        /// </summary>
        public override void GoToState(MenuState _state) {
            base.GoToState(_state);
            
            switch(_state) {
                case MenuState.Opening: {
                    // Previous state requirements
                    Pause.Set(true);
                    Active = true;
                    RemoveAllItemIcons();
                    PopulateItemSlots();

                    AddMenuElementsToScene();
                    // The HUD stays hidden for the whole time the menu is open and is shown again
                    // only in the Closed state.
                    Scene.GetInstance("Hud").Visible = false;
                    break;
                }

                case MenuState.Closing: {
                    // Next state requirements
                    LockItemPositions();
                    break;
                }
                
                case MenuState.Closed: {            
                    Pause.Set(false);
                    Active = true;
                    Scene.GetInstance("Hud").Visible = true;
                    break;
                    }
            }
        }

        public override void Added() {
            base.Added();
        }

        /// <summary>
        /// After the base adds the elements, the child portrait takes the child's current texture,
        /// so a changed child shows at the next opening. The origin at the bottom centre puts the
        /// child's feet at the portrait's offset.
        /// </summary>
        protected override void AddMenuElementsToScene() {
            base.AddMenuElementsToScene();
            Texture2D childTexture = DadQuest.src.player.child.ChildStats.Child.GetTexture();
            m_childPortrait.SourceTexture = childTexture;
            m_childPortrait.SourceRect = childTexture.Bounds;
            m_childPortrait.Origin = new Vector2(childTexture.Width / 2, childTexture.Height);
        }

        public override void Update() {
            base.Update();

            if (GetMenuState() == MenuState.Open) {
                // Centres the box on the selected slot: the slot's world position, minus half the
                // box size, minus the menu position, because Offset is relative to the menu.
                m_selectBox.Offset = m_allItemSlots[m_selectIndex].Position - m_selectBox.Size.ToVector2()/2 - Position;
                // Cosine of time times 3 swings the box size between 74 and 86 pixels.
                int sizeOffset = (int) (Math.Cos(Time.TotalTime * 3)*6);
                m_selectBox.Size = new Point(80, 80) + new Point(sizeOffset, sizeOffset);

                // Handle keyboard menu navigation
                if (GameInput.GetInput(GameInput.SpecialInput.RightPressed) || GameInput.GetInput(GameInput.SpecialInput.DownPressed)) {
                    // Right and down both step forward, and left and up both step back. The index
                    // is clamped at the ends rather than wrapping, and there is no row-wise
                    // movement in the bag grid.
                    m_selectIndex = Math.Min(m_selectIndex+1, m_allItemSlots.Count - 1);
                }
                if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed) || GameInput.GetInput(GameInput.SpecialInput.UpPressed)) {
                    m_selectIndex = Math.Max(m_selectIndex-1, 0);
                }

                // Keep the held item on the selection box
                if (m_selectedItem != null) {
                    m_selectedItem.Position = m_selectBox.WorldPos + m_selectBox.Size.ToVector2()/2;
                }
                
            }
        }
    }
}
