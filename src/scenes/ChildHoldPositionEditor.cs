/*
 * Authors where the dad holds the child, for each arm state and animation frame. The dad body, the
 * arm and a ChildPosToken are stacked at screen center at triple scale. The full body sheet sits
 * at the top left, with a RectCursor on the current frame. Init loads the dictionary from JSON and
 * shows frame 0. Every move to another frame or arm state goes through GoToFrame, which first
 * stores the token's transform for the frame being left and then places the token from the stored
 * or default entry. Ctrl+S writes the dictionary back to the same file.
 */
using Dad.components;
using DadQuest.src.childposeditor;
using DadQuest.src.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using Dad;
using Dad.input;
using DadQuest.src.inventory;

namespace DadQuest.src.scenes
{
    public class ChildHoldPositionEditor : DQScene
    {
        const int TILE_WIDTH = 64;
        const int TILE_HEIGHT = 64;

        /// <summary>
        /// Maps arm state to frame index to hold pose. The JSON load in Init replaces the
        /// constructor's empty dictionary and must hold an entry for every arm state the editor
        /// visits, or GoToFrame's indexer throws.
        /// </summary>
        Dictionary<PlayerArmState, Dictionary<int, HoldPosition>> m_holdPositions;
        AnimatedSprite m_dadSprite;
        AnimatedSprite m_armSprite;
        ChildPosToken m_childToken;
        TextBox m_frameDisplay;
        /// <summary>
        /// -1 means no frame is shown yet, so GoToFrame has nothing to store; GoToArmState sets it
        /// back to -1 for the same reason.
        /// </summary>
        int m_currentFrame = -1;
        int m_maxFrame;
        Vector2 m_dadOrigin;
        HoldPosition m_defaultHoldPos;
        string m_fileDirectory;
        Dad.GameObject m_sheetObject;
        RectCursor m_frameCursor;
        int m_numColumns;
        int m_numRows;

        PlayerArmState m_armState;

        public ChildHoldPositionEditor() : base()
        {
            m_holdPositions = new Dictionary<PlayerArmState, Dictionary<int, HoldPosition>>();
            m_dadOrigin = new Vector2(Screen.Width / 2, Screen.Height / 2);
            m_defaultHoldPos = new HoldPosition(Vector2.Zero, 0);
            m_fileDirectory = "Content\\Assets\\json\\player\\PlayerChildHoldPositions.json";

            Dad.GameObject dadObject = new GameObject();
            m_dadSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_NoArm), TILE_WIDTH, TILE_HEIGHT);
            m_dadSprite.CenterOrigin();
            m_dadSprite.Scale = new Vector2(3, 3);
            dadObject.AddComponent(m_dadSprite);
            dadObject.RenderLayer = 0;
            AddGameObject(dadObject, m_dadOrigin);

            Dad.GameObject armObject = new GameObject();
            m_armSprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_Arm), TILE_WIDTH, TILE_HEIGHT);
            m_armSprite.CenterOrigin();
            m_armSprite.Scale = new Vector2(3, 3);
            armObject.AddComponent(m_armSprite);
            // Idle keeps the arm at layer -3, and charging moves it to -1, on the other side of
            // the token's -2, as set in GoToArmState.
            armObject.RenderLayer = -3;
            AddGameObject(armObject, m_dadOrigin);

            m_childToken = new ChildPosToken();
            m_childToken.RenderLayer = -2;
            AddGameObject(m_childToken, m_dadOrigin);

            // Integer division counts whole 64 pixel tiles: a 256x128 sheet has 4 columns and 2
            // rows, so frames run from 0 to 7 and m_maxFrame is 7.
            m_maxFrame =
                (int)((m_dadSprite.SourceTexture.Height / TILE_HEIGHT) * (m_dadSprite.SourceTexture.Width / TILE_WIDTH)) - 1;

            Dad.GameObject frameDisplay = new GameObject();
            BorderBox box = new BorderBox(new Point((int)m_dadSprite.ScaledWidth, (int)m_dadSprite.ScaledHeight),
                Assets.GetTexture2D(TextureEnum.textBoxSliceSprite), new Point(16), Color.White);
            // Shifts the box up and left by half its size so it is centered on the dad origin like
            // the sprites; the text is then offset to the box's center.
            box.Offset = new Vector2(-m_dadSprite.ScaledWidth / 2, -m_dadSprite.ScaledHeight / 2);
            frameDisplay.RenderLayer = 100;
            frameDisplay.AddComponent(box);
            m_frameDisplay = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "0", Color.White);
            m_frameDisplay.Alignment = Alignment.Center;
            m_frameDisplay.Offset = new Vector2(box.Size.X / 2, box.Size.Y / 2);
            frameDisplay.AddComponent(m_frameDisplay);
            AddGameObject(frameDisplay, m_dadOrigin);

            m_sheetObject = new Dad.GameObject();
            var sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male_NoArm), default(Rectangle));
            m_sheetObject.AddComponent(sprite);
            m_sheetObject.AddComponent(m_frameCursor = new RectCursor(TILE_WIDTH, TILE_HEIGHT, 1, Color.White));
            
            // The sheet is drawn unscaled from (4,4). Click hit testing and the cursor both use 64
            // pixel cells relative to this object's position.
            AddGameObject(m_sheetObject, new Vector2(4, 4));

            m_numColumns = (int)(sprite.Width / TILE_WIDTH);
            m_numRows = (int)(sprite.Height / TILE_HEIGHT);
        }

        public override void Init()
        {
            base.Init();

            Screen.BackColor = Color.SlateGray;

            // Replaces the empty dictionary. GoToFrame(0) then runs with m_currentFrame still -1,
            // so nothing is stored before the loaded entry for frame 0 is shown.
            m_holdPositions = DadGame.LoadFromJSON<Dictionary<PlayerArmState, Dictionary<int, HoldPosition>>>(m_fileDirectory);

            GoToFrame(0);
        }

        public override void Update()
        {
            base.Update();

            // Every editing key is skipped while Left Control is held, so Ctrl+S saves without
            // also moving down a row.
            if (!Input.Keyboard.Check(Keys.LeftControl))
            {
                if (Input.Keyboard.Pressed(Keys.D1))
                {
                    GoToArmState(PlayerArmState.Male_Idle);
                }

                if (Input.Keyboard.Pressed(Keys.D2))
                {
                    GoToArmState(PlayerArmState.Male_Charging);
                }

                // Shift with Left or Right turns the token one degree per update while held.
                // Without Shift, the arrows move it one position unit, which is a third of a
                // stored offset pixel.
                if (Input.Keyboard.Check(Keys.LeftShift) || Input.Keyboard.Check(Keys.RightShift))
                {
                    if (Input.Keyboard.Check(Keys.Left))
                    {
                        m_childToken.Sprite.Rotate(-1 * 1 * MathHelper.ToRadians(1));
                    }

                    if (Input.Keyboard.Check(Keys.Right))
                    {
                        m_childToken.Sprite.Rotate(1 * 1 * MathHelper.ToRadians(1));
                    }
                }
                else
                {
                    if (Input.Keyboard.Check(Keys.Up))
                    {
                        m_childToken.Position -= Vector2.UnitY;
                    }

                    if (Input.Keyboard.Check(Keys.Down))
                    {
                        m_childToken.Position += Vector2.UnitY;
                    }

                    if (Input.Keyboard.Check(Keys.Left))
                    {
                        m_childToken.Position -= Vector2.UnitX;
                    }

                    if (Input.Keyboard.Check(Keys.Right))
                    {
                        m_childToken.Position += Vector2.UnitX;
                    }
                }

                if (Input.Keyboard.Pressed(Keys.A))
                {
                    // A and D step through frames in sheet order, wrapping from 0 to m_maxFrame
                    // and back.
                    int frame = m_currentFrame == 0 ? m_maxFrame : m_currentFrame - 1;
                    GoToFrame(frame);
                }

                if (Input.Keyboard.Pressed(Keys.D))
                {
                    int frame = m_currentFrame == m_maxFrame ? 0 : m_currentFrame + 1;
                    GoToFrame(frame);
                }

                if (Input.Keyboard.Pressed(Keys.W))
                {
                    // W and S move one row within the same column and wrap vertically. With 4
                    // columns and 2 rows, frame 5 is cell (1,1); W gives (1,0), which is frame 1,
                    // and W again wraps to frame 5.
                    var cell = new Point(m_currentFrame % m_numColumns, m_currentFrame / m_numColumns);
                    cell = cell.Y == 0 ? new Point(cell.X, m_numRows - 1) : new Point(cell.X, cell.Y - 1);
                    GoToFrame(cell.X + (m_numColumns * cell.Y));
                }
                
                if (Input.Keyboard.Pressed(Keys.S))
                {
                    var cell = new Point(m_currentFrame % m_numColumns, m_currentFrame / m_numColumns);
                    cell = cell.Y == m_numRows - 1 ? new Point(cell.X, 0) : new Point(cell.X, cell.Y + 1);
                    GoToFrame(cell.X + (m_numColumns * cell.Y));
                }
            }

            // The text is rebuilt every update from the live token, replacing what GoToFrame
            // wrote, so the readout follows drags and nudges before they are stored.
            var holdPos = ChildTransformToData();
            m_frameDisplay.Text = m_currentFrame.ToString();
            m_frameDisplay.Text = $"{m_frameDisplay.Text}\nOffset: {holdPos.Offset.ToString()}\nRotation: {holdPos.Rotation}";

            if (Input.Keyboard.Check(Keys.LeftControl))
            {
                if (Input.Keyboard.Pressed(Keys.S))
                {
                    // Saves the dictionary as it stands; the transform of the frame on screen
                    // enters it only when GoToFrame leaves that frame.
                    DadGame.SaveToJSON(m_holdPositions, m_fileDirectory);
                }
            }

            if (Input.Keyboard.Pressed(Keys.Escape))
            {
                Screen.ResizeWindow(800, 450);
                Screen.BorderLess = false;

                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, 0.15f, true);
            }

            if (Input.Mouse.LeftClicked)
            {
                // Takes the mouse position relative to the sheet and floors it to 64 pixel cells:
                // (150, 70) gives column 2, row 1. Clicks outside the sheet's columns and rows are
                // ignored.
                var vMousePos = Input.Mouse.Position - m_sheetObject.Position;
                int column = (int)Math.Floor(vMousePos.X / TILE_WIDTH);
                int row = (int)Math.Floor(vMousePos.Y / TILE_HEIGHT);

                if (column >= 0 && column < m_numColumns && row >= 0 && row < m_numRows)
                {                   
                    m_frameCursor.Offset = new Vector2(column * TILE_WIDTH, row * TILE_HEIGHT);

                    GoToFrame(column + (m_numColumns * row));
                }
            }

            if (Input.Mouse.ScrollWheelValue != Input.Mouse.ScrollWheelValueOld)
            {
                // Scrolling moves the sheet vertically by 0.15 pixels per unit of wheel change, so
                // a change of 120 shifts it 18 pixels.
                m_sheetObject.Position += (Vector2.UnitY * ((Input.Mouse.ScrollWheelValue - Input.Mouse.ScrollWheelValueOld) * 0.15f));
            }
        }

        public HoldPosition ChildTransformToData()
        {
            // Converts the token to stored form. The offset from the dad origin is divided by the
            // triple scale and truncated to whole pixels, so (31, -10) becomes (10.33, -3.33) and
            // then (10, -3). The rotation is stored in degrees.
            return new HoldPosition(((m_childToken.Position - m_dadOrigin) / 3).ToPoint().ToVector2(), MathHelper.ToDegrees(m_childToken.Sprite.Rotation));
        }

        public void GoToFrame(int _frame)
        {
            // Stores the frame being left under the current arm state, overwriting any earlier
            // entry; this step is skipped while m_currentFrame is -1.
            if (m_currentFrame >= 0)
            {
                m_holdPositions[m_armState][m_currentFrame] = ChildTransformToData();
            }

            m_currentFrame = _frame;
            m_dadSprite.SetFrame((uint)_frame);
            m_armSprite.SetFrame((uint)_frame);
            m_frameDisplay.Text = m_currentFrame.ToString();

            if (!m_holdPositions[m_armState].ContainsKey(m_currentFrame))
            {
                var holdPos = m_defaultHoldPos;
                m_frameDisplay.Text = $"{m_frameDisplay.Text}\nOffset: {holdPos.Offset.ToString()}\nRotation: {holdPos.Rotation}";
                // Stored offsets are in unscaled pixels and rotations in degrees, so both are
                // converted back to screen scale and radians.
                m_childToken.Position = m_dadOrigin + (holdPos.Offset * 3);
                m_childToken.Sprite.Rotation = MathHelper.ToRadians(holdPos.Rotation);
            }
            else
            {
                var holdPos = m_holdPositions[m_armState][m_currentFrame];
                m_frameDisplay.Text = $"{m_frameDisplay.Text}\nOffset: {holdPos.Offset.ToString()}\nRotation: {holdPos.Rotation}";
                m_childToken.Position = m_dadOrigin + (holdPos.Offset * 3);
                m_childToken.Sprite.Rotation = MathHelper.ToRadians(holdPos.Rotation);
            }

            // Moves the cursor to the frame's cell, where the column is frame % columns and the
            // row is frame / columns.
            m_frameCursor.Offset = new Vector2(
                (m_currentFrame % m_numColumns) * TILE_WIDTH, 
                (m_currentFrame / m_numColumns) * TILE_HEIGHT);
        }

        public void GoToArmState(PlayerArmState _state)
        {
            // The frame's transform is kept under the state it was edited in, and the new state's
            // own entry is then shown, not overwritten by it.
            int frame = m_currentFrame;
            GoToFrame(frame);
            m_currentFrame = -1;
            m_armState = _state;

            // The arm sheet is swapped before the second GoToFrame so the frame is set on the new
            // state's sheet.
            m_armSprite.SourceTexture = GetArmTexture(_state);
            GoToFrame(frame);

            switch (_state)
            {
                case PlayerArmState.Male_Idle:
                case PlayerArmState.Female_Idle:
                    m_armSprite.GameObject.RenderLayer = -3;
                    break;
                case PlayerArmState.Male_Charging:
                case PlayerArmState.Female_Charging:
                    m_armSprite.GameObject.RenderLayer = -1;
                    break;
            }
        }

        /// <summary>
        /// States without a case, including both female states, keep the male idle arm sheet.
        /// </summary>
        Texture2D GetArmTexture(PlayerArmState _state)
        {
            var armTexture = TextureEnum.Player_Sheet_Male_Arm;

            switch (_state)
            {
                case PlayerArmState.Male_Idle:
                    armTexture = TextureEnum.Player_Sheet_Male_Arm;
                    break;
                case PlayerArmState.Male_Charging:
                    armTexture = TextureEnum.Player_Sheet_Male_Arm_Charge;
                    break;
            }

            return Assets.GetTexture2D(armTexture);
        }
    }
}
