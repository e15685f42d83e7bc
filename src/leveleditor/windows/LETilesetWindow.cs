/*
 * Displays a tileset texture in the window's scrollable inner view and turns mouse input into tile
 * choices for the current tilemap layer. The texture lives on a separate GameObject drawn through
 * the window's inner camera and viewport, so it is added to the scene alongside the window and
 * shown or hidden with it. Each Update lays out the bottom controls and pans the camera while the
 * right button is held. A left click inside the viewport picks a 32-pixel grid cell and sends its
 * row-major index to the layer.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace DadQuest.src.leveleditor.windows
{
    public class LETilesetWindow : LEWindow
    {
        /// <summary>
        /// Holds the tileset sprite and the selection cursor; it is not a component of this window,
        /// so Added puts it into the scene separately.
        /// </summary>
        GameObject m_tileset;
        /// <summary>
        /// True from a right press inside the viewport until the right button is released, even if
        /// the mouse leaves the viewport in between.
        /// </summary>
        bool m_panning;

        RectCursor m_cursorSprite;

        /// <summary>
        /// A row-major tile index: the column plus the row times the number of 32-pixel columns in
        /// the texture.
        /// </summary>
        int m_selectedTileIndex;

        UIButton m_autotileButton;
        UIButton m_trayToggleButton;
        UIButton m_collisionButton;
        TextField m_collisionLayerField;
        float m_buttonSpacing = 33;

        bool m_trayOpen;
        bool m_collisionEnabled;

        /// <summary>
        /// Set through SetListWindow; OpenSet uses it without a null check, so it must be set
        /// before the window is opened or closed.
        /// </summary>
        LETilesetListWindow m_listWindow;

        public LETilesetWindow(Texture2D _sourceTexture)
            : base(256, 256)
        {
            // Gives the window thin 2-pixel top and side edges; the bottom edge is set to 102
            // below to hold the three control rows.
            m_window.TopEdgeHeight = m_window.LeftEdgeWidth = m_window.RightEdgeWidth = 2;
            AddComponent(m_window);

            m_tileset = new GameObject();
            m_tileset.AddComponent(new Sprite(_sourceTexture));
            m_tileset.RenderSetting.Camera = m_window.InsideCamera;
            m_tileset.RenderSetting.Viewport = m_window.Viewport;
            m_tileset.RenderLayer = RenderLayer - 1;

            m_cursorSprite = new RectCursor(32, 32, 2, Color.White);
            m_tileset.AddComponent(m_cursorSprite);


            m_autotileButton = new UIButton(
                Assets.GetSpriteFont(FontEnum.Default),
                "AutoTile ON",
                Vector2.Zero,
                128,
                32
            );
            m_autotileButton.Pressed = AutoTileButtonPressed;
            AddComponent(m_autotileButton);

            m_collisionButton = new UIButton(
                Assets.GetSpriteFont(FontEnum.Default),
                "Collision OFF",
                Vector2.Zero,
                128,
                32
            );
            m_collisionButton.Pressed = ToggleCollision;
            AddComponent(m_collisionButton);

            // The field starts as "solid" and reaches the layer when it is edited or when
            // collision is switched on.
            m_collisionLayerField = new TextField(Assets.GetSpriteFont(FontEnum.Default), "solid", Color.White);
            m_collisionLayerField.BackColor = Color.LightSlateGray;

            m_collisionLayerField.Alignment = Alignment.LEFT;
            m_collisionLayerField.Padding = new Padding(4, 0, 0, 8);
            m_collisionLayerField.TextChanged = CollisionLayerChanged;

            AddComponent(m_collisionLayerField);

            m_trayToggleButton = new UIButton(
                Assets.GetSpriteFont(FontEnum.Default),
                "Choose Tileset",
                Vector2.Zero,
                128,
                32
            );
            m_trayToggleButton.Pressed = TrayToggleButtonPressed;
            AddComponent(m_trayToggleButton);



            m_window.BottomEdgeHeight = 102;
            m_window.Title = "Tileset";
        }

        public void CollisionLayerChanged(string _layer)
        {
            if (MapLayer != null)
            {
                ((LETilemapLayer)MapLayer).CollisionLayer = _layer;
            }
        }

        public void ToggleCollision(UIButton _sender)
        {
            m_collisionEnabled = !m_collisionEnabled;
            m_collisionButton.Text = (m_collisionEnabled) ? "Collision Layer" : "Collision OFF";

            // Turning collision off sets the layer's collision name to null; turning it on copies
            // the field's current text.
            if (MapLayer != null)
            {
                ((LETilemapLayer)MapLayer).CollisionLayer = (m_collisionEnabled) ? m_collisionLayerField.Text : null;
            }
        }

        public void SetCollisionField(string _layer)
        {
            // Syncs the toggle and the field from a layer's value without writing back to the
            // layer; a null name turns the toggle off but leaves the old field text for the next
            // time collision is enabled.
            m_collisionEnabled = _layer != null;

            m_collisionButton.Text = (m_collisionEnabled) ? "Collision Layer" : "Collision OFF";

            if (_layer != null)
            {
                m_collisionLayerField.Text = _layer;
            }
        }

        public void AutoTileButtonPressed(UIButton _sender)
        {
            if (MapLayer != null)
            {
                // Flips the layer's current autotiling flag; SetAutotile casts m_mapLayer without
                // a null check, which is why this guard is here.
                SetAutotile(!((LETilemapLayer)m_mapLayer).AutoTiling);
            }
        }

        public void TrayToggleButtonPressed(UIButton _sender)
        {
            if (m_trayOpen)
            {
                CloseButtonTray();
                m_trayToggleButton.Text = "Choose Tileset";
            }
            else
            {
                OpenButtonTray();
                m_trayToggleButton.Text = "Close Tray";
            }
        }

        public void TilesetButtonPressed(UIButton _sender)
        {
            // Only button texts that exactly match a TextureEnum name are parsed, since Enum.Parse
            // throws on anything else.
            if (Enum.GetNames(typeof(TextureEnum)).Contains(_sender.Text))
            {
                TextureEnum tilesetEnum = (TextureEnum)Enum.Parse(typeof(TextureEnum), _sender.Text);
                SetTileset(tilesetEnum);
            }
        }

        public void SetTileset(TextureEnum _tilesetName)
        {
            if (m_mapLayer != null)
            {
                ((LETilemapLayer)m_mapLayer).SetTileset(_tilesetName);
            }

            Sprite s = m_tileset.GetComponent<Sprite>();
            s.SourceTexture = Assets.GetTexture2D(_tilesetName);
            // The source rect is reset to the new texture's full bounds so that the sprite covers
            // the whole tileset.
            s.SourceRect = s.SourceTexture.Bounds;

            if (m_listWindow != null)
            {
                for (int i = 0; i < m_listWindow.Window.InsideContent.Count; i++)
                {
                    UIButton button = m_listWindow.Window.InsideContent[i].GetComponent<UIButton>();
                    // The chosen tileset's button is coloured yellow and every other button is
                    // reset to the white and grey colours, so only one button stays highlighted.
                    if (button.Text == _tilesetName.ToString())
                    {
                        button.BackColorRelease = Color.LightYellow;
                        button.BackColorHover = Color.Yellow;
                        button.BackColorPressed = Color.Gold;
                    }
                    else
                    {
                        button.BackColorRelease = Color.White;
                        button.BackColorHover = Color.LightGray;
                        button.BackColorPressed = Color.Gray;
                    }
                }
            }
        }

        public void SetAutotile(bool _autotile)
        {
            ((LETilemapLayer)m_mapLayer).AutoTiling = _autotile;
            m_autotileButton.Text = (_autotile) ? "AutoTile ON" : "AutoTile OFF";
        }

        public override void Added()
        {
            base.Added();
            Scene.AddGameObject(m_tileset);
        }

        public override void OpenSet(bool _open)
        {
            Active = Visible = _open;
            m_tileset.Active = m_tileset.Visible = _open;

            if (_open == false) //If this window is closing, force the Tileset list closed as well.
            {
                m_listWindow.SetOpen(_open);
                return;
            }

            // On reopening, the list window comes back only if the tray was open before.
            m_listWindow.SetOpen(m_trayOpen);
        }

        public void OpenButtonTray()
        {
            m_trayOpen = true;

            if (m_listWindow != null)
            {
                m_listWindow.SetOpen(true);
            }
        }

        internal void SetListWindow(LETilesetListWindow _tilesetListWindow)
        {
            m_listWindow = _tilesetListWindow;
        }

        public void CloseButtonTray()
        {
            m_trayOpen = false;

            if (m_listWindow != null)
            {
                m_listWindow.SetOpen(false);
            }
        }

        public override void Update()
        {
            base.Update();
            // These values are copied every frame so the tileset follows any change to the
            // window's viewport or render layer.
            m_tileset.RenderSetting.Viewport = m_window.Viewport;
            m_tileset.RenderLayer = RenderLayer - 1;

            // The layout runs top to bottom inside the bottom strip: the autotile button, then the
            // collision button with the name field beside it, then the tray button, each 1 pixel
            // apart. With collision on, the collision button takes half the width and the field
            // the other half.
            m_autotileButton.Width = m_trayToggleButton.Width = m_window.Width - m_window.BorderThickness - m_window.RightEdgeWidth - 2;
            m_autotileButton.Offset = new Vector2(m_window.Offset.X + m_window.BorderThickness + 1, m_window.Height - m_window.BottomEdgeHeight);


            m_collisionButton.Offset = m_autotileButton.Offset + Vector2.UnitY * (m_autotileButton.Height + 1);
            m_collisionButton.Width = (m_collisionEnabled) ? m_autotileButton.Width / 2 : m_autotileButton.Width;

            m_collisionLayerField.Offset = m_collisionButton.Offset + Vector2.UnitX * (m_collisionButton.Width + 2);
            m_collisionLayerField.Size = new Vector2(m_collisionButton.Width - 2, m_collisionButton.Height);
            m_collisionLayerField.Active = m_collisionLayerField.Visible = m_collisionEnabled;

            m_trayToggleButton.Offset = m_collisionButton.Offset + Vector2.UnitY * (m_collisionButton.Height + 1);

            if (Input.Mouse.RightDown)
            {
                if (m_window.Viewport.Bounds.Contains(Input.Mouse.Position.ToPoint()))
                {
                    m_panning = true;
                }
            }
            if (!Input.Mouse.RightDown)
            {
                m_panning = false;
            }

            // Subtracting the mouse delta moves the camera opposite to the drag, so the texture
            // follows the cursor.
            if (m_panning)
            {
                m_window.InsideCamera.Position -= Input.Mouse.PositionDelta;
            }

            // Tile picking needs the window in focus, the left button held and the mouse inside
            // the viewport, so dragging across the grid keeps selecting tiles.
            if (m_window.InFocus &&
                Input.Mouse.LeftDown &&
                m_window.Viewport.Bounds.Contains(Input.Mouse.Position.ToPoint()))
            {
                Vector2 mousePosition = Input.Mouse.GetWorldPosition(m_cursorSprite.GameObject);
                float rectWidth = 32;
                float rectHeight = 32;

                // Math.Floor, unlike a cast, keeps positions left of or above the texture
                // negative, e.g. x of -5 gives column -1, which the bounds check rejects; a cast
                // would give column 0.
                int clickedIndexX = (int)Math.Floor(mousePosition.X / rectWidth);
                int clickedIndexY = (int)Math.Floor(mousePosition.Y / rectHeight);

                int indexWidth = (int)(m_tileset.GetComponent<Sprite>().Width / rectWidth);
                int indexHeight = (int)(m_tileset.GetComponent<Sprite>().Height / rectHeight);

                if (clickedIndexX >= 0 && clickedIndexX < indexWidth &&
                    clickedIndexY >= 0 && clickedIndexY < indexHeight)
                {
                    // For example, a 256-wide texture has 8 columns; a click at (70, 40) is column
                    // 2, row 1, giving index 2 + 8 * 1 = 10, and the cursor moves to (64, 32).
                    m_selectedTileIndex = clickedIndexX + (indexWidth * clickedIndexY);

                    m_cursorSprite.Offset = new Vector2(clickedIndexX * rectWidth, clickedIndexY * rectHeight);
                    if (MapLayer != null)
                    {
                        ((LETilemapLayer)MapLayer).SetTileIndex(m_selectedTileIndex);
                    }
                }
            }
        }
    }
}
