/*
 * Shows the names from RegionEnum, except the last one, as pooled buttons in a scrolling window;
 * pressing a button passes its name to the map property window's SetRegion. The list is built once
 * when the window is added to a scene. The name list and the window's inner content are filled
 * together, so their indexes line up. The bottom search field scrolls the inner view to the first
 * name that contains the typed text, ignoring case.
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

namespace DadQuest.src.leveleditor.windows
{
    public class LERegionListWindow : ScrollWindow
    {
        TextField m_searchField;

        private List<string> m_entryNameList;

        private LEMapPropertyWindow m_mapPropertyWindow;

        public LERegionListWindow(LEMapPropertyWindow _propertyWindow, int _width, int _height)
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
            m_window.Title = "Region";
        }

        public override void Added()
        {
            base.Added();

            LoadRegions();
        }

        public void LoadRegions()
        {
            List<string> regions = new List<string>();
            regions.AddRange(Enum.GetNames(typeof(RegionEnum)));

            // Drops the final enum name so it never gets a button; RegionEnum needs at least one
            // name, otherwise RemoveAt(-1) throws.
            regions.RemoveAt(regions.Count - 1);

            SetContents(regions);
        }

        public void SetContents(List<string> _entries)
        {
            // Pooled entries are despawned first, so a second call replaces the buttons rather
            // than adding to them.
            ClearEntries();

            int buttonWidth = 0;
            for (int i = 0; i < _entries.Count; i++)
            {
                LEScrollButtonEntry entry = (LEScrollButtonEntry)PoolManager.Spawn(typeof(LEScrollButtonEntry), "ScrollEntry", new Vector2(0, i * (20 + 8)));

                entry.Visible = this.Visible;
                entry.RenderLayer = this.RenderLayer - 1;
                entry.SetText(_entries[i]);

                entry.GetComponent<UIButton>().Pressed = RegionButtonPressed;
                // Every button ends up as wide as the longest name plus 16 pixels; the width is
                // applied in the loop below, once all widths are known.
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

        private void RegionButtonPressed(UIButton _sender)
        {
            // The button text is an enum name exactly as Enum.GetNames returned it.
            m_mapPropertyWindow.SetRegion(_sender.Text);
        }

        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);
            // Entries stack vertically, each 2 pixels below the previous one; the spawn position
            // passed in SetContents is overwritten here.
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
            // Guards the InsideContent lookup when there are no entries.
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
            // Stays 0 when nothing matches, so the view jumps to the first region.
            int desiredIndex = 0;

            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i].ToLower() == _searchValue.ToLower())
                {
                    desiredIndex = i;
                    break;
                }

                // The first entry whose lower-cased name contains the lower-cased query wins, e.g.
                // "cave" matches any name containing "Cave"; an empty query matches index 0.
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
            // The field is rebuilt each frame inside the bottom strip, from the left edge to the
            // right edge, so it follows any resize of the window.
            m_searchField.Offset = new Vector2(m_window.BorderThickness + m_window.LeftEdgeWidth, m_window.Height - m_window.BottomEdgeHeight - m_window.BorderThickness + textFieldPadding.Top);
            m_searchField.Size = new Vector2(m_window.Width - m_searchField.Offset.X - m_window.BorderThickness - m_window.RightEdgeWidth,
                    m_window.Height - m_searchField.Offset.Y - textFieldPadding.Bottom - m_window.BorderThickness);
        }
    }
}
