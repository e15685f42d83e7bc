// BGEditorForm: the background chunk editor's panel, drawn with the level editor's own window and
// buttons: New clears the chunk, Load lists the chunk files and loads the one picked.
using System.Collections.Generic;
using System.IO;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;
using Microsoft.Xna.Framework;

namespace DadQuest.src.bgeditor
{
    /// <summary>
    /// Panel of the BG chunk editor scene, titled by Text. New starts an empty chunk through
    /// BGEditor.NewChunk; Load lists the chunk files under Assets.ActiveBGChunkDirectory and a
    /// click on one loads it into the scene. The user cannot close it: Close only takes it away
    /// once CanClose has been set, as the scene does when it ends.
    /// </summary>
    public class BGEditorForm : ScrollWindow
    {
        private const int ButtonHeight = 24;

        private BGChunkEditorScene m_scene;

        private UIButton m_newButton;
        private UIButton m_loadButton;

        /// <summary>Full path of each listed chunk file, by the name its entry shows.</summary>
        private Dictionary<string, string> m_chunkFiles;

        public bool CanClose;

        /// <summary>The panel's title.</summary>
        public string Text
        {
            get { return m_window.Title; }
            set { m_window.Title = value; }
        }

        public BGEditorForm(BGChunkEditorScene _scene) : base(240, 320)
        {
            m_scene = _scene;
            m_chunkFiles = new Dictionary<string, string>();

            RenderSetting.Type = RenderSettingType.UI;
            RenderLayer = -100;

            m_window.Moveable = m_window.Resizable = false;
            m_window.BottomEdgeHeight = ButtonHeight + 6;
            Text = "DQ BG Editor";

            m_newButton = new UIButton(Assets.GetSpriteFont(FontEnum.Default), "New", Vector2.Zero, 64, ButtonHeight);
            m_newButton.Pressed = NewPressed;
            AddComponent(m_newButton);

            m_loadButton = new UIButton(Assets.GetSpriteFont(FontEnum.Default), "Load", Vector2.Zero, 64, ButtonHeight);
            m_loadButton.Pressed = LoadPressed;
            AddComponent(m_loadButton);
        }

        /// <summary>
        /// Puts the panel at the top left of the scene's screen.
        /// </summary>
        public void Show()
        {
            m_scene.AddGameObject(this, new Vector2(8, 8));
            SetOpen(true);
        }

        /// <summary>
        /// Takes the panel and its list away, but only once CanClose is set.
        /// </summary>
        public void Close()
        {
            if (!CanClose)
            {
                return;
            }

            ClearEntries();
            SetOpen(false);
            if (Scene != null)
            {
                Scene.RemoveGameObject(this);
            }
        }

        private void NewPressed(UIButton _sender)
        {
            BGEditor.NewChunk();
        }

        /// <summary>
        /// Lists every chunk file under the BG chunk folder, subfolders included, by its path
        /// inside that folder.
        /// </summary>
        private void LoadPressed(UIButton _sender)
        {
            ClearEntries();

            string directory = Files.SystemPath(Assets.ActiveBGChunkDirectory);
            if (!Directory.Exists(directory))
            {
                Debug.Log("BG Editor : No chunk folder " + directory);
                return;
            }

            string[] files = Directory.GetFiles(directory, "*.json", new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive });
            System.Array.Sort(files);

            int width = 0;
            for (int i = 0; i < files.Length; i++)
            {
                string name = Path.GetRelativePath(directory, files[i]);
                m_chunkFiles[name] = files[i];

                LEScrollButtonEntry entry = PoolManager.Spawn<LEScrollButtonEntry>("ScrollEntry", Vector2.Zero);
                entry.Visible = Visible;
                entry.SetText(name);

                UIButton button = entry.GetComponent<UIButton>();
                button.Pressed = ChunkFilePressed;
                width = System.Math.Max(width, (int)button.TextSize.X + 16);

                AddContent(entry);
            }

            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                m_window.InsideContent[i].GetComponent<UIButton>().Width = width;
            }
        }

        private void ChunkFilePressed(UIButton _sender)
        {
            m_scene.LoadFile(m_chunkFiles[_sender.Text]);
        }

        private void ClearEntries()
        {
            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                PoolManager.Despawn("ScrollEntry", m_window.InsideContent[i]);
            }
            ClearContent();
            m_chunkFiles.Clear();
        }

        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);

            _gameObject.Position = new Vector2(2, m_contentHeight + 2);
            m_contentHeight += _gameObject.GetComponent<UIButton>().Height + 2;
        }

        public override void Update()
        {
            base.Update();

            // The buttons sit side by side in the bottom edge.
            Vector2 buttonPos = new Vector2(m_window.BorderThickness + 2, m_window.Height - m_window.BottomEdgeHeight);
            m_newButton.Offset = buttonPos;
            m_loadButton.Offset = buttonPos + new Vector2(m_newButton.Width + 4, 0);
        }
    }
}
