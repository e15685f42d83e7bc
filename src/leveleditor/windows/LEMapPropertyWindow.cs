using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor.windows
{
    /// <summary>
    /// A window that displays details about the LEMap the current level editor
    /// is working with.
    /// </summary>
    public class LEMapPropertyWindow : LEWindow
    {
        /// <summary>
        /// The current map being displayed.
        /// </summary>
        private LEMap m_map;

        /// <summary>
        /// The entry for the name displayed.
        /// </summary>
        private LELabeledEntry m_chunkNameEntry;

        /// <summary>
        /// The entry for the chunk region.
        /// </summary>
        private LELabeledEntry m_regionEntry;

        private LELabeledEntry m_actEntry;

        private LELabeledEntry m_leftYEntry;

        private LELabeledEntry m_rightYEntry;

        private LELabeledEntry m_difficultyEntry;

        private LELabeledEntry m_abilitiesEntry;

        private LELabeledEntry m_loadEntry;

        private LELabeledEntry m_directoryEntry;

        private LELabeledEntry m_tagEntry;

        private List<LELabeledEntry> m_textBoxes;

        private GameObject m_heightButton;

        public LEChunkListWindow ChunkListWindow;

        /// <summary>
        /// Constructor for a level editor map property window.
        /// </summary>
        /// <param name="_map">The map to display the properties of.</param>
        public LEMapPropertyWindow(LEMap _map, int _width, int _height)
            : base(_width, _height)
        {
            SubscribeToEvent(EventType.LEMapLoaded);
            SubscribeToEvent(EventType.LEMapResized);
            SubscribeToEvent(EventType.LETileLayerEdited);

            m_map = _map;
            
            // This panel is a fixed strip with no title bar that cannot be moved or resized.
            m_window.TopBarHeight = 0;
            m_window.Moveable =
                m_window.Resizable =
                false;
            // Drawn as interface, so it stays put while the level view moves.
            RenderSetting.Type = RenderSettingType.Interface;

            AddComponent(m_window);
            SpriteFont font = Assets.GetSpriteFont(FontEnum.Default);
            int height = 24;
            Point pad = new Point(2, 2);

            m_chunkNameEntry = new LELabeledEntry(
                font,
                "Chunk Name:",
                m_map.ChunkProperties.Name,
                new Vector2(256, height));
            m_chunkNameEntry.Position = new Vector2(pad.X, pad.Y);
            m_chunkNameEntry.EntryField.TextChanged = ChunkNamedChanged;
            
            m_regionEntry = new LELabeledEntry(
                font,
                "Region:",
                m_map.ChunkProperties.Region,
                new Vector2(128, height));
            // Entries are laid out left to right, each placed after the previous one's full size
            // plus 2 pixels of padding.
            m_regionEntry.Position = m_chunkNameEntry.Position + Vector2.UnitX * (m_chunkNameEntry.TotalSize.X + pad.X);
            m_regionEntry.EntryField.TextChanged = RegionChanged;

            m_actEntry = new LELabeledEntry(
                font,
                "Act:",
                m_map.ChunkProperties.Act.ToString(),
                new Vector2(24, height));
            m_actEntry.Position = m_regionEntry.Position + Vector2.UnitX * (m_regionEntry.TotalSize.X + pad.X);
            // Act is limited to two characters, and difficulty and the heights to three.
            m_actEntry.EntryField.MaxLength = 2;
            m_actEntry.EntryField.TextChanged = ActChanged;

            m_difficultyEntry = new LELabeledEntry(
                font,
                "Difficulty:",
                m_map.ChunkProperties.Difficulty.ToString(),
                new Vector2(36, height));
            m_difficultyEntry.Position = m_actEntry.Position + Vector2.UnitX * (m_actEntry.TotalSize.X + pad.X);
            m_difficultyEntry.EntryField.MaxLength = 3;
            m_difficultyEntry.EntryField.TextChanged = DifficultyChanged;

            m_abilitiesEntry = new LELabeledEntry(
                font,
                "Abilities:",
                m_map.ChunkProperties.Abilities,
                new Vector2(480, height));
            m_abilitiesEntry.Position = m_difficultyEntry.Position + Vector2.UnitX * (m_difficultyEntry.TotalSize.X + pad.X);
            m_abilitiesEntry.EntryField.TextChanged = AbilitiesChanged;

            m_heightButton = new GameObject();
            UIButton heightButton = new UIButton(
                Assets.GetSpriteFont(FontEnum.Default),
                "update",
                Vector2.Zero,
                64,
                height);
            heightButton.Pressed = HeightButonPressed;
            m_heightButton.AddComponent(heightButton);
            // The height button starts the second row, just below the chunk name entry.
            m_heightButton.Position = new Vector2(pad.X, m_chunkNameEntry.Position.Y + m_chunkNameEntry.TotalSize.Y + pad.Y);

            m_leftYEntry = new LELabeledEntry(
                font,
                "Left Height:",
                m_map.ChunkProperties.LeftY.ToString(),
                new Vector2(64, height));
            // Sits after the height button plus padding.
            m_leftYEntry.Position = m_heightButton.Position + Vector2.UnitX * (heightButton.Width + pad.X);
            m_leftYEntry.EntryField.MaxLength = 3;
            m_leftYEntry.EntryField.TextChanged = LeftYChanged;

            m_rightYEntry = new LELabeledEntry(
                font,
                "Right Height:",
                m_map.ChunkProperties.RightY.ToString(),
                new Vector2(64, height));
            m_rightYEntry.Position = m_leftYEntry.Position + Vector2.UnitX * (m_leftYEntry.TotalSize.X + pad.X);
            m_rightYEntry.EntryField.MaxLength = 3;
            m_rightYEntry.EntryField.TextChanged = RightYChanged;

            string tag = m_map.ChunkProperties.Tag == null ? "" : m_map.ChunkProperties.Tag.ToString();
            m_tagEntry = new LELabeledEntry(
                font,
                "Tag:",
                tag,
                new Vector2(320, height));
            m_tagEntry.Position = m_rightYEntry.Position + Vector2.UnitX * (m_rightYEntry.TotalSize.X + pad.X);
            m_tagEntry.EntryField.TextChanged = TagChanged;

            m_directoryEntry = new LELabeledEntry(
                font,
                "Folder:",
                "",
                new Vector2(320, height));
            m_directoryEntry.Position = m_tagEntry.Position + Vector2.UnitX * (m_tagEntry.TotalSize.X + pad.X);
            m_directoryEntry.EntryField.TextChanged = DirectoryChanged;
            
            m_loadEntry = new LELabeledEntry(
                font,
                "Load:",
                "",
                new Vector2(480, height));
            m_loadEntry.Position = m_directoryEntry.Position + Vector2.UnitX * (m_directoryEntry.TotalSize.X + pad.X);
            m_loadEntry.EntryField.EntryConfirmed = LoadConfirmed;
            m_loadEntry.EntryField.TextChanged = LoadTextChanged;

            m_textBoxes = new List<LELabeledEntry>
                {
                    m_chunkNameEntry,
                    m_regionEntry,
                    m_actEntry,
                    m_difficultyEntry,
                    m_abilitiesEntry,
                    m_leftYEntry,
                    m_rightYEntry,
                    m_tagEntry,
                    m_directoryEntry,
                    m_loadEntry};

            for (int i = 0; i < m_textBoxes.Count; i++)
            {
                m_window.AddContent(m_textBoxes[i]);
            }
            m_window.AddContent(m_heightButton);
            // Tall enough for two rows: with no top bar that is border * 2 + (24 + 2) * 2 + 4.
            m_window.Height = 
                m_window.BorderThickness * 2 
                + m_window.TopBarHeight 
                + (height + pad.Y) * 2
                + pad.Y * 2;
        }

        /// <summary>
        /// The generation heights need to be updated or corrected.
        /// </summary>
        /// <param name="_button">The generate heights button that triggered this event.</param>
        private void HeightButonPressed(UIButton _button)
        {
            // get left and right height from the map and update fields
            int leftY = m_map.GetMinHeight(0);
            m_leftYEntry.SetText(leftY.ToString());

            // The right height is read from the last column; the left from column 0.
            int rightY = m_map.GetMinHeight(m_map.NumColumns - 1);
            m_rightYEntry.SetText(rightY.ToString());
        }

        /// <summary>
        /// Event for when the load text field is edited.
        /// </summary>
        /// <param name="_newText">The new text.</param>
        private void LoadTextChanged(string _newText)
        {
        }

        /// <summary>
        /// Handles GameEvents received by this game object,
        /// in this case, updating the LEMap if the map is
        /// loaded.
        /// </summary>
        /// <param name="_gameEvent">The event to handle.</param>
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            if (_gameEvent.Type == EventType.LEMapLoaded)
            {
                // Refill the fields whenever the scene loads a different map, so edits go to the
                // new map.
                LoadMapProperties(((LEMapEvent)_gameEvent).Map);
            }
        }
        
        /// <summary>
        /// Loads a new map into this window.
        /// </summary>
        /// <param name="_map">The map to load.</param>
        public void LoadMapProperties(LEMap _map)
        {
            m_map = _map;
            m_chunkNameEntry.SetText(_map.ChunkProperties.Name);
            m_tagEntry.SetText(_map.ChunkProperties.Tag != null ? _map.ChunkProperties.Tag : "");
            m_regionEntry.SetText(_map.ChunkProperties.Region);
            m_actEntry.SetText(_map.ChunkProperties.Act.ToString());
            m_difficultyEntry.SetText(_map.ChunkProperties.Difficulty.ToString());
            m_abilitiesEntry.SetText(_map.ChunkProperties.Abilities);
            m_leftYEntry.SetText(_map.ChunkProperties.LeftY.ToString());
            m_rightYEntry.SetText(_map.ChunkProperties.RightY.ToString());
            // Preloads the load field with the current chunk name so the same chunk can be
            // reloaded.
            m_loadEntry.SetText(m_chunkNameEntry.EntryField.Text);
        }

        /// <summary>
        /// Tells the LevelEditorScene this window resides within to load a new map.
        /// </summary>
        /// <param name="_name">The name of the file to load.</param>
        public void LoadMap(string _name)
        {
            LoadConfirmed(_name);
        }

        /// <summary>
        /// Tells the LevelEditorScene this window resides within to load the map
        /// named in the load entry.
        /// </summary>
        public void LoadMap()
        {
            LoadConfirmed(m_loadEntry.EntryField.Text);
        }

        /// <summary>
        /// Sets the directory to load the map from.
        /// </summary>
        /// <param name="_directory">The directory to load the map from.</param>
        public void SetDirectory(string _directory)
        {
            m_directoryEntry.SetText(_directory);
        }

        /// <summary>
        /// Gets the current save/load directory.
        /// </summary>
        public string GetDirectory()
        {
            return m_directoryEntry.EntryField.Text;
        }

        /// <summary>
        /// Event for when the directory entry is changed.
        /// </summary>
        /// <param name="_directory">The new directory.</param>
        private void DirectoryChanged(string _directory)
        {

        }

        /// <summary>
        /// Called when the load entry fires a load confirmed event.
        /// </summary>
        /// <param name="_name">The name of the map to load.</param>
        private void LoadConfirmed(string _name)
        {
            // Names are relative to the level chunk folder; a non-empty folder entry adds one
            // subfolder between them.
            string path = "Content\\Assets\\json\\levelchunks\\" + _name;
            if (m_directoryEntry.EntryField.Text != null &&
                m_directoryEntry.EntryField.Text != "")
            {
                path = "Content\\Assets\\json\\levelchunks\\" + 
                    m_directoryEntry.EntryField.Text +
                    "\\" + _name;
            }
            ((LevelEditorScene)Scene).LoadScene(path);
        }

        /// <summary>
        /// Event for when the chunk name entry is changed.
        /// </summary>
        /// <param name="_name">The new chunk name.</param>
        public void ChunkNamedChanged(string _name)
        {
            if (m_map != null)
            {
                m_map.ChunkProperties.Name = _name;
            }
        }

        /// <summary>
        /// Called when the tag entry is changed.
        /// </summary>
        /// <param name="_tag">The new tag.</param>
        public void TagChanged(string _tag)
        {
            if (m_map != null)
            {
                m_map.ChunkProperties.Tag = _tag;
            }
        }

        /// <summary>
        /// Sets the new region text. This should only need
        /// to be called when the map is saved or loaded.
        /// </summary>
        /// <param name="_region">The new region text.</param>
        public void SetRegion(string _region)
        {
            m_regionEntry.SetText(_region);
        }

        /// <summary>
        /// Event for when the region entry is changed.
        /// </summary>
        /// <param name="_name">The new region name.</param>
        public void RegionChanged(string _name)
        {
            if (m_map != null)
            {
                m_map.ChunkProperties.Region = _name;
            }
        }

        /// <summary>
        /// Event for when the act entry is changed.
        /// </summary>
        /// <param name="_act">The new act.</param>
        public void ActChanged(string _act)
        {
            if (m_map != null)
            {
                int act = 0;
                // Text that does not parse, such as an empty field, leaves the current value
                // unchanged.
                if (int.TryParse(_act, out act))
                {
                    m_map.ChunkProperties.Act = act;
                }
            }
        }

        /// <summary>
        /// Event for when the difficulty entry is changed.
        /// </summary>
        /// <param name="_difficulty">The new difficulty.</param>
        public void DifficultyChanged(string _difficulty)
        {
            if (m_map != null)
            {
                int difficulty = 0;
                if (int.TryParse(_difficulty, out difficulty))
                {
                    m_map.ChunkProperties.Difficulty = difficulty;
                }
            }
        }

        public void AbilitiesChanged(string _abilities)
        {
            if (m_map != null)
            {
                m_map.ChunkProperties.Abilities = _abilities;
            }
        }

        /// <summary>
        /// Event for when the left height entry is changed.
        /// </summary>
        /// <param name="_leftY">The new left height.</param>
        public void LeftYChanged(string _leftY)
        {
            if (m_map != null)
            {
                int leftY = 0;
                if (int.TryParse(_leftY, out leftY))
                {
                    m_map.ChunkProperties.LeftY = leftY;
                }
            }
        }

        /// <summary>
        /// Event for when the right height entry is changed.
        /// </summary>
        /// <param name="_rightY">The new right height.</param>
        public void RightYChanged(string _rightY)
        {
            if (m_map != null)
            {
                int rightY = 0;
                if (int.TryParse(_rightY, out rightY))
                {
                    m_map.ChunkProperties.RightY = rightY;
                }
            }
        }

        /// <summary>
        /// Method that is called when parent is added to scene.
        /// </summary>
        public override void Added()
        {
            base.Added();
            for (int i = 0; i < m_textBoxes.Count; i++)
            {
                // The entries are separate scene objects drawn one layer below this window's layer
                // value.
                m_textBoxes[i].RenderLayer = RenderLayer - 1;
                Scene.AddGameObject(m_textBoxes[i]);
            }

            m_heightButton.RenderLayer = RenderLayer - 1;
            Scene.AddGameObject(m_heightButton);
        }

        /// <summary>
        /// Method that is called on update.
        /// </summary>
        public override void Update()
        {
            base.Update();

            for (int i = 0; i < m_textBoxes.Count; i++)
            {
                // Clips every entry to the window's viewport each frame, so nothing shows outside
                // the panel.
                m_textBoxes[i].RenderSetting.Viewport = m_window.Viewport;
            }
            m_heightButton.RenderSetting.Viewport = m_window.Viewport;

            // update all min heights from new start
            if (Input.Keyboard.Check(Microsoft.Xna.Framework.Input.Keys.LeftControl) ||
                Input.Keyboard.Check(Microsoft.Xna.Framework.Input.Keys.RightControl))
            {
                // Ctrl+H works the same as the update button.
                if (Input.Keyboard.Pressed(Microsoft.Xna.Framework.Input.Keys.H))
                {
                    // get left and right height from the map and update fields
                    int leftY = m_map.GetMinHeight(0);
                    m_leftYEntry.SetText(leftY.ToString());
                    
                    int rightY = m_map.GetMinHeight(m_map.NumColumns - 1);
                    m_rightYEntry.SetText(rightY.ToString());
                }
            }
        }
    }
}
