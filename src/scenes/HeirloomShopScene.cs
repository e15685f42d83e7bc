/*
 * Runs the heirloom shop: a row of items on a desk, the first always an exit and the rest one per
 * entry of the shop data. An arrow hangs over the selected item while the shop keeper describes
 * it. Selection moves with left and right, wrapping at the ends, or by hovering the mouse, and
 * confirming either buys the item or leaves. A purchase moves the heirloom into the Inventory,
 * takes its price from the dad's gravel, nulls the entry in the shared HeirloomShopData and puts
 * an empty placeholder in the item's place.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.building;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.menu;
using DadQuest.src.inventory;
using DadQuest.src.hud;
using Dad.input;
using DadQuest.Data;


namespace DadQuest.src.scenes {
    public class HeirloomShopScene : DQScene {
        private MessageBox m_shopKeeperText;
        private DialogueTree m_shopKeeperDescriptions;

        private HeirloomShopData m_shopData;
        private HeirloomShopKeeperNPC m_shopKeeper;
        private GravelDisplay m_playerGravelDisplay;
        
        /// <summary>
        /// Index 0 is always the exit. Item k from 1 upward stands for m_shopData.Heirlooms[k - 1]
        /// and sits at x = Screen.Width/3 + k * 140.
        /// </summary>
        private List<MenuItem> m_items;
        /// <summary>
        /// Starts at 0, the exit, and SetSelectIndex is not called until input arrives, so the
        /// "Enter" text shows first.
        /// </summary>
        private int m_selectIndex;
        private GameObject m_arrow;

        private float m_deskHeight;

        private GravelDisplay m_itemGravelDisplay;

        public HeirloomShopScene(HeirloomShopData _shopData) {
            m_shopData = _shopData;

            // The desk top is at 61% of the screen height; the desk, the exit and the items are
            // all placed on this line.
            m_deskHeight = Screen.Height * 0.61f;
            GameObject desk = new GameObject();
            Box wallBox = new Box(new Point(Screen.Width, 72), new Color(240, 213, 138));
            Box floorBox = new Box(new Point(Screen.Width, Screen.Height / 2), new Color(228, 173, 24));
            desk.AddComponent(floorBox);
            desk.AddComponent(wallBox);
            AddGameObject(desk, new Vector2(0, m_deskHeight));

            m_shopKeeper = new HeirloomShopKeeperNPC();
            AddGameObject(m_shopKeeper, new Vector2(Screen.Width * 0.125f, Screen.Height * 0.6f));
            m_shopKeeper.Init(new NPCData(new Name("Heirloom", "Shop Keeper"), TextureEnum.NPC_Other_2));

            m_playerGravelDisplay = new GravelDisplay();
            AddGameObject(m_playerGravelDisplay, new Vector2(52, 48));

            // Shows the selected item's price; it stays hidden until SetSelectIndex picks an
            // unsold item that has a description.
            m_itemGravelDisplay = new GravelDisplay();
            m_itemGravelDisplay.Visible = false;
            AddGameObject(m_itemGravelDisplay);

            m_items = new List<MenuItem>();

            ShopExitItem exit = new ShopExitItem();
            m_items.Add(exit);
            AddGameObject(exit, new Vector2(Screen.Width/3, m_deskHeight));

            // Entries are added in list order, so entry i becomes m_items[i + 1] and sits one
            // 140-pixel step per index to the right of the exit.
            for (int i = 0; i < m_shopData.Heirlooms.Count; i++) {
                ShopItem newItem = new ShopItem(m_shopData.Heirlooms[i]);
                m_items.Add(newItem);

                AddGameObject(newItem, new Vector2(Screen.Width/3 + ((i+1) * 140), m_deskHeight));
            }

            m_arrow = new GameObject();
            Sprite arrowSprite = new Sprite(Assets.GetTexture2D(TextureEnum.UI_Arrow));
            arrowSprite.Scale = Vector2.One * 2f;
            arrowSprite.Rotation = (float) Math.PI / 2f;
            arrowSprite.CenterOrigin();
            m_arrow.AddComponent(arrowSprite);
            // The sprite is rotated a quarter turn, and the arrow starts 128 pixels above the
            // exit; Update then eases it toward the current selection.
            AddGameObject(m_arrow, new Vector2(Screen.Width/3, m_deskHeight - 128));
        }

        public override void Init() {
            base.Init();
            // Stops whatever music is playing and starts the shop radio at 0.4 volume.
            if (Audio.MainMusic != null) { Audio.StopMusic(Audio.MainMusic); }
            Audio.MainMusic = Audio.PlayMusic(SfxEnum.MUSIC_ShopRadio, 0.4f, 0);

            // Entries are looked up by key: "Enter", "Exit", "Sold", "Unknown", and each
            // heirloom's EnumName.
            m_shopKeeperDescriptions = TextManager.GetDialogueTree(ConversationTextEnum.Info_HeirloomShopItems);

            Vector2 textPos = new Vector2(Screen.Width * 0.225f, 24);
            Vector2 textBoxSize = new Vector2(Screen.Width - textPos.X - 48, 96);

            m_shopKeeperText = Messages.Create(
                MessageStyle.Info,
                m_shopKeeperDescriptions.GetDialogue("Enter").Body,
                textPos,
                textBoxSize,
                20,
                MessageAlignment.TopLeft,
                FontEnum.Default_Bold
            );

            m_shopKeeperText.SetMinimumSize(textBoxSize);
            m_shopKeeperText.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenMessagebox);
            m_shopKeeperText.RenderSetting.Type = RenderSettingType.UI;
            m_shopKeeperText.AddMessageBoxTail(m_shopKeeper, 2f);

            m_shopKeeperText.SetTypeSpeed(2, 0f);

            // On entry, this matches the dad's current gravel; ConfirmItem updates it after each
            // purchase.
            m_playerGravelDisplay.Gravel = DadQuest.src.player.DadStats.Dad.Gravel;
        }

        public override void Update() {
            base.Update();
            
            // Start leaves the shop at once, whatever is selected.
            if (GameInput.GetInput(GameInput.SpecialInput.StartPressed)) {
                ExitScene();
            }

            // Selection wraps at both ends: with the exit and three items, Left from 0 goes to 3
            // and Right from 3 goes to 0.
            if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed)) {
                SetSelectIndex(m_selectIndex > 0 ? m_selectIndex-1 : m_items.Count-1);
            }
            if (GameInput.GetInput(GameInput.SpecialInput.RightPressed)) {
                SetSelectIndex(m_selectIndex < m_items.Count-1 ? m_selectIndex+1 : 0);
            }

            if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)) {
                // The condition lets through both the exit and unsold items; only sold
                // placeholders, which are ShopItems with null data, are ignored.
                if (!(m_items[m_selectIndex] is ShopItem) || ((ShopItem) m_items[m_selectIndex]).ItemData != null) { // Not an exit button
                    ConfirmItem(m_selectIndex);
                }
            }

            // Hover selection runs only when the mouse has moved, so a still cursor does not undo
            // keyboard choices. When bounds overlap, the last matching item wins.
            if (Input.Mouse.PositionDelta != Vector2.Zero) {
                for(int i = 0; i < m_items.Count; i++) {
                    if (m_items[i].GetBounds().Contains(Input.Mouse.Position)) {
                        if (m_selectIndex != i) {
                            SetSelectIndex(i);
                        }
                    }
                }
            }

            if (Input.Mouse.LeftClicked) {
                if (!(m_items[m_selectIndex] is ShopItem) || ((ShopItem) m_items[m_selectIndex]).ItemData != null) { // Not an exit button
                    // A click confirms only when the cursor is inside the selected item, and the
                    // hover check above has just made that the item under the cursor.
                    if (m_items[m_selectIndex].GetBounds().Contains(Input.Mouse.Position)) {
                        ConfirmItem(m_selectIndex);
                    }
                }
            }
            
            // Eases the arrow toward a point 100 pixels above the selection, bobbing by 8 either
            // way and closing 15 × DeltaTime of the gap each frame.
            m_arrow.Position = Vector2.Lerp(m_arrow.Position, m_items[m_selectIndex].Position + new Vector2(0, -100 + (float) Math.Sin(Time.TotalTime * 6)*8), Time.DeltaTime * 15);
            // The shop keeper's position is reset every frame, bobbing by 4 pixels around 60% of
            // the screen height.
            m_shopKeeper.Position = new Vector2(Screen.Width * 0.125f, Screen.Height * 0.6f + (float) Math.Sin(Time.TotalTime * 3)*4);
        }

        /// <summary>
        /// Marks only the chosen item as selected and plays a random footstep when the selection
        /// changes. It then puts the price display under the item and sets the shop keeper's line.
        /// An unsold item with a description shows that description and its price (PriceRange.Y);
        /// one without shows "Unknown" and hides the price. A sold placeholder shows "Sold", and
        /// the exit shows "Exit".
        /// </summary>
        public void SetSelectIndex(int _index) {
            int prevIndex = m_selectIndex;
            m_selectIndex = _index;
            for(int i = 0; i < m_items.Count; i++) {
                m_items[i].SetSelected(i == m_selectIndex);
            }

            if (m_selectIndex != prevIndex) {
                Audio.PlaySound(Dad.DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.25f);
            }

            // The price display sits at the item's x, 24 pixels plus half its own height above the
            // bottom edge.
            m_itemGravelDisplay.Position = new Vector2(m_items[m_selectIndex].Position.X, Screen.Height - m_itemGravelDisplay.Size.Y/2 - 24);
            m_itemGravelDisplay.Visible = false;
            if (m_items[_index] is ShopItem) {
                ShopItem i = (ShopItem) m_items[_index];
                if (i.ItemData != null) {
                    Dialogue d;
                    if (m_shopKeeperDescriptions.DialogueMap.TryGetValue(i.ItemData.EnumName, out d)) {
                        m_shopKeeperText.Text = d.Body;
                        m_itemGravelDisplay.Visible = true;
                        m_itemGravelDisplay.Gravel = (int) i.ItemData.PriceRange.Y;
                    } else {
                        m_shopKeeperText.Text = m_shopKeeperDescriptions.GetDialogue("Unknown").Body;
                    }
                } else {
                    m_shopKeeperText.Text = m_shopKeeperDescriptions.GetDialogue("Sold").Body;
                }
            } else {
                m_shopKeeperText.Text = m_shopKeeperDescriptions.GetDialogue("Exit").Body;
            }

            // Rebuilds the message so the newly set text is laid out again.
            m_shopKeeperText.BuildMessage();
        }

        /// <summary>
        /// Buys the item at _index, or leaves if it is the exit. The price is PriceRange.Y: with 50
        /// gravel and a price of 30 the purchase goes through and 20 gravel remains, while a price
        /// of 60 returns with nothing changed. Callers must not pass a sold placeholder, since its
        /// null data is read here.
        /// </summary>
        public void ConfirmItem(int _index) {
            if (m_items[_index] is ShopItem) {
                ShopItem i = (ShopItem) m_items[_index];

                if (DadQuest.src.player.DadStats.Dad.Gravel < i.ItemData.PriceRange.Y) {
                    return;
                }
                
                Inventory.AddHeirloom((HeirloomData) i.ItemData);
                // The minus one skips the exit at m_items[0]. This list is the one the scene was
                // given, so whoever holds that shop data sees the sale.
                m_shopData.Heirlooms[_index-1] = null;

                RemoveGameObject(i);
                ShopItem s = new ShopItem(null);
                m_items[_index] = s;

                // The placeholder goes at the same x the sold item had: _index steps of 140 past
                // the exit.
                AddGameObject(s, new Vector2(Screen.Width/3 + (_index * 140), m_deskHeight));

                m_shopKeeperText.Text = m_shopKeeperDescriptions.GetDialogue("Sold").Body;
                m_shopKeeperText.BuildMessage();
                m_itemGravelDisplay.Visible = false;
                // The price is read from the removed item, which still holds its data.
                DadQuest.src.player.DadStats.Dad.Gravel -= (int) i.ItemData.PriceRange.Y;
                m_playerGravelDisplay.Gravel = DadQuest.src.player.DadStats.Dad.Gravel;
            } else {
                ExitScene();
            }
        }

        public void ExitScene() {
            // Returns to the previous level scene at its player's current position, fading to
            // white over 0.2.
            LevelManager.GotoPreviousLevelAtPosition(LevelManager.PreviousLevelScene.Player.Position, TransitionEffect.FadeToWhite, 0.2f);
        }
    }
}
