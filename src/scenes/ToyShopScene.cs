/*
 * Runs the toy shop as a slow-motion moment: the child sprite flies across the screen while the
 * player picks a toy, and the scene returns to the previous level once the child has passed its
 * end point. The constructor sets the flight path from the dump side and builds the desk, the
 * player's gravel count, one ShopItem per toy and the item card. Each Update moves the child at a
 * speed scaled by m_timeScale, then runs the menu state. Selecting eases time toward a near stop
 * and handles selection, Equipping moves the chosen item along its tweens, and Equipped eases time
 * back to normal. m_exit makes ExitScene run only once.
 */
using Dad;
using Dad.input;
using Dad.components;
using Dad.tween;
using DadQuest.src.building;
using DadQuest.src.hud;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace DadQuest.src.scenes
{
    public partial class ToyShopScene : DQScene
    {
        public enum MenuState
        {
            Selecting,
            Equipping,
            Equipped
        }

        protected GameObject m_child;
        protected Vector2 m_childStartPos;
        protected Vector2 m_childEndPos;
        protected float m_childSpeed = 2400;
        protected bool m_exit;
        protected float m_timeScale = 1f;

        protected ToyShopData m_toyShopData;
        protected List<ShopItem> m_items;
        protected int m_selectIndex;
        protected ShopItemCard m_itemCard;
        protected MenuState m_menuState;
        protected TweenInstance<Vector2> m_equipTween;
        protected TweenInstance<Vector2> m_equipScaleTween;
        protected GravelDisplay m_playerGravel;

        public ToyShopScene(ToyShopData _toyShop, WindowBuilding.BuildingSide _dumpSide) : base()
        {
            m_toyShopData = _toyShop;
            m_menuState = MenuState.Selecting;
            // A child dumped on the left flies from the right edge to 96 pixels past the left
            // edge, the same leftward direction as a building's left-window launch. The right side
            // mirrors this.
            if (_dumpSide == WindowBuilding.BuildingSide.Left)
            {
                m_childStartPos = new Vector2(Screen.Width, Screen.Height * 0.25f);
                m_childEndPos = new Vector2(-96, Screen.Height * 0.25f);
            }
            else
            {
                m_childStartPos = new Vector2(0, Screen.Height * 0.25f);
                m_childEndPos = new Vector2(Screen.Width + 96, Screen.Height * 0.25f);
            }
            m_child = new GameObject();
            Sprite childSprite = new Sprite(src.player.child.ChildStats.Child.GetTexture());
            childSprite.CenterOrigin();
            childSprite.Scale = Vector2.One * 3;
            // Turns the sprite a quarter turn, and flips it for leftward flight, so it faces the
            // way it travels.
            childSprite.Rotation = m_childStartPos.X < m_childEndPos.X ? (float)Math.PI / 2 : -(float)Math.PI / 2;
            childSprite.Flippage = m_childStartPos.X < m_childEndPos.X ? Microsoft.Xna.Framework.Graphics.SpriteEffects.None
                : Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            m_child.AddComponent(childSprite);
            AddGameObject(m_child, m_childStartPos);

            GameObject desk = new GameObject();
            Sprite deskSprite = new Sprite(Assets.GetTexture2D(TextureEnum.ToyShop_Desk));
            deskSprite.Scale = Vector2.One * 2;
            desk.AddComponent(deskSprite);
            AddGameObject(desk, new Vector2(0, Screen.Height / 2));

            m_playerGravel = new GravelDisplay();
            m_playerGravel.Gravel = src.player.DadStats.Dad.Gravel;
            AddGameObject(m_playerGravel, new Vector2(48, 48));

            m_items = new List<ShopItem>();
            for (int i = 0; i < m_toyShopData.Toys.Count; i++)
            {
                ShopItem item = new ShopItem(m_toyShopData.Toys[i]);
                m_items.Add(item);
                // Items sit a quarter of the screen apart. For example, on a 1280-wide screen
                // three toys land at X 320, 640 and 960.
                AddGameObject(item, new Vector2(Screen.Width / 4 * (i + 1), Screen.Height / 2 - 12));
            }
            // The card spans 60% of the screen width starting 20% in, so it is centered
            // horizontally below the items.
            m_itemCard = new ShopItemCard(new Point((int)(Screen.Width * 0.6f), Screen.Height / 2 - 80 - 8));
            AddGameObject(m_itemCard, new Vector2(Screen.Width * 0.2f, Screen.Height / 2 + 80));
        }

        public override void Init()
        {
            base.Init();
            m_exit = false;
            // Needs at least one toy, since SetSelectIndex reads m_items[0] to fill the card.
            SetSelectIndex(0);
            m_timeScale = 1;
            Screen.BackColor = Color.White;
        }

        public void ExitScene()
        {
            LevelManager.GotoPreviousLevelAtPosition(LevelManager.PreviousLevelScene.Player.Position,
                TransitionEffect.FadeToWhite, 0.2f, true);
        }

        public override void Update()
        {
            base.Update();
            if (!m_exit)
            {
                // The end X gives the direction. An end X past half the screen means rightward
                // flight, so the child has arrived once its X exceeds the end; otherwise it has
                // arrived once its X falls below it.
                if ((m_child.Position.X > m_childEndPos.X && m_childEndPos.X > Screen.Width / 2)
                  || (m_child.Position.X < m_childEndPos.X && m_childEndPos.X < Screen.Width / 2))
                {
                    m_exit = true;
                    ExitScene();
                }
                Vector2 moveDir = m_childEndPos - m_child.Position;
                moveDir.Normalize();
                // Full speed is 2400 pixels per second. At the Selecting floor of 0.02, the child
                // crawls at 48.
                moveDir *= m_childSpeed * Time.DeltaTime * m_timeScale;
                m_child.Position += moveDir;

                switch(m_menuState)
                {
                    case MenuState.Selecting:
                        // Eases exponentially. At 60 frames per second the factor is 20/60, so
                        // each frame closes a third of the remaining gap to 0.02.
                        m_timeScale = MathHelper.Lerp(m_timeScale, 0.02f, Time.DeltaTime * 20);
                        // Hover selection runs only when the mouse has moved, so a still cursor
                        // over an item does not undo selections made with the keys.
                        if (Input.Mouse.PositionDelta != Vector2.Zero)
                        {
                            for (int i = 0; i < m_items.Count; i++)
                            {
                                if (m_items[i].GetBounds().Contains(Input.Mouse.Position) && m_selectIndex != i)
                                {
                                    SetSelectIndex(i);
                                }
                            }
                        }
                        if (Input.Mouse.LeftClicked)
                        {
                            for (int i = 0; i < m_items.Count; i++)
                            {
                                if (m_items[i].GetBounds().Contains(Input.Mouse.Position))
                                {
                                    ConfirmItem(i);
                                }
                            }
                        }

                        if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed))
                        {
                            // Left from the first item wraps to the last, and right from the last
                            // wraps to the first.
                            SetSelectIndex(m_selectIndex > 0 ? m_selectIndex - 1 : m_items.Count - 1);
                        }
                        if (GameInput.GetInput(GameInput.SpecialInput.RightPressed))
                        {
                            SetSelectIndex(m_selectIndex < m_items.Count - 1 ? m_selectIndex + 1 : 0);
                        }

                        if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
                        {
                            // A key confirm is ignored on a sold-out slot, whose ItemData is null.
                            if (m_items[m_selectIndex].ItemData != null)
                            {
                                ConfirmItem(m_selectIndex);
                            }
                        }
                        else if (GameInput.GetInput(GameInput.SpecialInput.BackPressed))
                        {
                            // Backing out skips buying and lets time speed back up to normal.
                            m_menuState = MenuState.Equipped;
                        }
                        break;

                    case MenuState.Equipping:
                        ShopItem item = m_items[m_selectIndex];
                        // Both tweens must be set up before this state. The item and its toy
                        // sprite follow their values each frame until M_equipTween_OnEnd hides the
                        // item and switches to Equipped.
                        item.Position = m_equipTween.Value;
                        item.ToySprite.Scale = m_equipScaleTween.Value;
                        break;

                    case MenuState.Equipped:
                        m_timeScale = MathHelper.Lerp(m_timeScale, 1, Time.DeltaTime * 20);
                        break;
                }
            }
        }

        public void SetSelectIndex(int _index)
        {
            m_selectIndex = _index;
            // Refreshes the card, then the highlights, so only the chosen item is marked selected.
            m_itemCard.Init(m_items[m_selectIndex].ItemData);
            for (int i = 0; i < m_items.Count; i++)
            {
                m_items[i].SetSelected(i == m_selectIndex);
            }
        }

        private void FailedToBuy(ShopItem _toy)
        {
        }

        private void M_equipTween_OnEnd(object sender, EventArgs e)
        {
            m_menuState = MenuState.Equipped;
            m_items[m_selectIndex].Visible = false;
        }
    }
}
