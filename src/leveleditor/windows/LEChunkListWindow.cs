/*
 * Lists the level-chunk JSON files found under the chunks content folder as pooled buttons in a
 * scrolling window, and passes a pressed button's name to the map property window's LoadMap. The
 * list is built when the window is added to a scene. SetContents despawns old entries, spawns one
 * entry per name, records the names in the same order and widens every button to fit the longest
 * text. Typing in the bottom search field scrolls the inner camera to the first name that contains
 * the typed text.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace DadQuest.src.leveleditor.windows
{
    public class LEChunkListWindow : ScrollWindow
    {
        TextField m_searchField;

        /// <summary>
        /// Kept in the same order as the window's inner content, so an index found here picks the
        /// matching button.
        /// </summary>
        private List<string> m_entryNameList;

        private LEMapPropertyWindow m_mapPropertyWindow;

        public LEChunkListWindow(LEMapPropertyWindow _propertyWindow, int _width, int _height)
            : base(_width, _height)
        {
            m_entryNameList = new List<string>();
            m_mapPropertyWindow = _propertyWindow;

            RenderSetting.Type = RenderSettingType.UseCameraPosition;

            m_searchField = new TextField(Assets.GetSpriteFont(FontEnum.Default), "", Color.White);
            m_searchField.Alignment = Alignment.LEFT;
            m_searchField.BackColor = new Color(0.3f, 0.3f, 0.3f);
            m_searchField.Padding = new Padding(4, 4, 4, 4);
            m_searchField.TextChanged = SearchEntries;

            AddComponent(m_searchField);

            m_window.BottomEdgeHeight = 32;
            m_window.Title = "Chunks";
        }

        public override void Added()
        {
            base.Added();

            LoadLevelChunks();
        }

        public void LoadLevelChunks()
        {
            // The search is recursive and ignores case, so files in subfolders and files with
            // upper-case extensions are included; only the bare file name is kept as the entry
            // text.
            string[] files = Directory.GetFiles(Path.Combine("Content", "Assets", "json", "levelchunks", "chunks", ""), "*.json", new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive });

            List<string> chunkNames = new List<string>();
            for (int i = 0; i < files.Length; i++)
            {
                string chunkName = Path.GetFileNameWithoutExtension(files[i]);
                chunkNames.Add(chunkName);
            }

            SetContents(chunkNames);
        }

        public void SetContents(List<string> _entries)
        {
            // Old buttons go back to the pool before new ones spawn, so calling this again
            // replaces the list instead of appending to it.
            ClearEntries();

            int buttonWidth = 0;
            for (int i = 0; i < _entries.Count; i++)
            {
                LEScrollButtonEntry entry = (LEScrollButtonEntry)PoolManager.Spawn(typeof(LEScrollButtonEntry), "ScrollEntry", new Vector2(0, i * (20 + 8)));

                entry.Visible = this.Visible;
                entry.RenderLayer = this.RenderLayer - 1;
                entry.SetText(_entries[i]);

                entry.GetComponent<UIButton>().Pressed = ChunkButtonPressed;
                // Each width is the text width plus 16 pixels of margin; after the loop every
                // button gets the largest value, e.g. texts 50 and 73 wide give all buttons a
                // width of 89.
                int entryWidth = (int)entry.GetComponent<UIButton>().TextSize.X + 16;
                if (entryWidth > buttonWidth)
                {
                    buttonWidth = entryWidth;
                }

                m_entryNameList.Add(_entries[i]);
                AddContent(entry);
            }

            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                m_window.InsideContent[i].GetComponent<UIButton>().Width = buttonWidth;
            }
        }

        private void ChunkButtonPressed(UIButton _sender)
        {
            m_mapPropertyWindow.LoadMap(_sender.Text);
        }

        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);
            // Each entry is stacked 2 pixels below the running content height, and that height
            // then grows by the button height plus 2, which replaces the y given at spawn; with
            // the height starting at 0, 20-high buttons land at y 2, 24 and 46.
            _gameObject.Position = new Vector2(2, m_contentHeight + 2);
            m_contentHeight += _gameObject.GetComponent<UIButton>().Height + 2;
        }

        private void ClearEntries()
        {
            for (int i = 0; i < m_window.InsideContent.Count; i++)
            {
                PoolManager.Despawn("ScrollEntry", m_window.InsideContent[i]);
            }
            ClearContent();
            m_entryNameList.Clear();
        }

        public void SearchEntries(string _searchValue)
        {
            // Returns when there are no entries, because InsideContent is indexed below.
            if (m_window.InsideContent.Count <= 0 || m_entryNameList.Count <= 0)
            {
                return;
            }

            int searchIndex = StringSearch(_searchValue, m_entryNameList);

            GameObject searchResult = m_window.InsideContent[searchIndex];
            SetInsideCameraPos((int)searchResult.Position.Y);
        }

        int StringSearch(string _searchValue, List<string> _searchList)
        {
            // Stays 0 when nothing matches, so the view jumps to the top entry.
            int desiredIndex = 0;

            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i].ToLower() == _searchValue.ToLower())
                {
                    desiredIndex = i;
                    break;
                }

                // This is a case-insensitive substring test in which the first entry containing
                // the query wins, e.g. "RES" against ["Cave", "Forest"] returns 1; an empty query
                // matches index 0.
                if (_searchList[i].ToLower().Contains(_searchValue.ToLower()))
                {
                    desiredIndex = i;
                    break;
                }
            }

            return desiredIndex;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
            Padding textFieldPadding = new Padding(0, 0, 2, 3);
            // This is recomputed every frame so the field tracks the window size. It starts right
            // of the left border and edge, at the top of the 32-pixel bottom strip, and stretches
            // to the right edge and down to the bottom border.
            m_searchField.Offset = new Vector2(m_window.BorderThickness + m_window.LeftEdgeWidth, m_window.Height - m_window.BottomEdgeHeight - m_window.BorderThickness + textFieldPadding.Top);
            m_searchField.Size = new Vector2(m_window.Width - m_searchField.Offset.X - m_window.BorderThickness - m_window.RightEdgeWidth,
                    m_window.Height - m_searchField.Offset.Y - textFieldPadding.Bottom - m_window.BorderThickness);
        }
    }
}
