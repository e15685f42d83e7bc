/*
 * Lists object prefabs as scrolling entries and lets the user drop new instances into the current
 * object layer or drag placed objects back onto the list to delete them. Entries come in through
 * AddEntry, which records each prefab name in step with the window's content; the bottom search
 * field uses these names to scroll to the first match. While a layer is set and still in a scene,
 * clicking an entry creates an instance at the mouse's main-camera world position and starts its
 * placement.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.leveleditor.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor.windows
{
    public class PrefabListWindow : ScrollWindow
    {
        TextField m_searchField;

        /// <summary>
        /// Filled in the same order as AddContent, so index i names InsideContent[i].
        /// </summary>
        private List<string> m_prefabNameList;
        public LEObjectInstanceWindow ObjectInstanceWindow;

        public PrefabListWindow(int _width, int _height)
            : base(_width, _height)
        {
            RenderSetting.Type = RenderSettingType.UseCameraPosition;

            m_prefabNameList = new List<string>();

            m_window.BottomEdgeHeight = 32;

            m_searchField = new TextField(Assets.GetSpriteFont(FontEnum.Default), "", Color.White);
            m_searchField.Alignment = Alignment.LEFT;
            m_searchField.BackColor = new Color(0.3f, 0.3f, 0.3f);
            m_searchField.Padding = new Padding(4, 4, 4, 4);
            m_searchField.TextChanged = SearchPrefabs;

            AddComponent(m_searchField);

            m_window.Title = "Prefabs";
        }

        public override void OpenSet(bool _open)
        {
            base.OpenSet(_open);
        }

        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);
            _gameObject.Position = new Vector2(2, m_contentHeight + 2);
            // Each entry goes 2 pixels below the running height, and the height then grows by the
            // text box height plus 4, leaving 4 pixels between entries; with the height starting
            // at 0, 20-high boxes sit at y 2, 26 and 50.
            m_contentHeight += _gameObject.GetComponent<TextBox>().Size.Y + 4;
        }

        public void AddEntry(LEObjectPrefabEntry _objectEntry)
        {
            _objectEntry.RenderLayer = RenderLayer - 1;
            AddContent(_objectEntry);
            m_prefabNameList.Add(_objectEntry.PrefabData.Name);
        }

        public override void MapLayerSet(LELayer _layer)
        {
            base.MapLayerSet(_layer);

            // Any other layer type throws, so this window works only with an LEObjectLayer.
            if (!(_layer is LEObjectLayer))
            {
                throw new Exception("PrefabListWindow can only control LEObjectLayer");
            }

            LEObjectLayer objectLayer = (LEObjectLayer)_layer;
        }

        public override void Update()
        {
            base.Update();

            if (MapLayer != null)
            {
                // A layer whose GameObject has left its scene is dropped, which stops input
                // handling until a new layer is set.
                if (MapLayer.GameObject.Scene != null)
                {
                    ControlLayerInput();
                }
                else
                {
                    m_mapLayer = null;
                }
            }
        }

        public void ControlLayerInput()
        {
            if (m_window.Viewport.Bounds.Contains(Input.Mouse.Position))
            {
                if (Input.Mouse.LeftClicked)
                {
                    // The mouse is converted to the inner camera's world space and then shifted by
                    // the viewport origin, so it can be compared with the entries' text box
                    // bounds.
                    Vector2 mousePos = Input.Mouse.GetWorldPosition(m_window.InsideCamera, Vector2.One) - new Vector2(m_window.Viewport.X, m_window.Viewport.Y);
                    // Every entry under the mouse spawns an instance; entries without prefab data
                    // are skipped.
                    for (int i = 0; i < m_window.InsideContent.Count; i++)
                    {
                        LEObjectPrefabEntry content = (LEObjectPrefabEntry)m_window.InsideContent[i];
                        if (content.TextBox.Bounds.Contains(mousePos))
                        {
                            if (content.PrefabData != null)
                            {
                                ((LEObjectLayer)MapLayer).AddNewPrefabInstance(new ObjectInstanceData(content.PrefabData), Input.Mouse.GetWorldPosition(Scene.MainCamera, Vector2.One)).StartInitialPlacement();
                            }
                        }
                    }
                }

                // Releasing the button over the list deletes every token the layer reports as
                // dragged, so dropping placed objects onto the list removes them.
                if (Input.Mouse.LeftReleased)
                {
                    LEObjectLayer objectLayer = (LEObjectLayer)MapLayer;
                    List<LEObjectToken> tokens = objectLayer.GetDraggedTokens();

                    for (int i = 0; i < tokens.Count; i++)
                    {
                        objectLayer.RemoveObject(tokens[i]);
                    }
                }
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            // The field is laid out before base.Render is called, placing it in the 32-pixel
            // bottom strip between the side edges and borders.
            Padding textFieldPadding = new Padding(0, 0, 2, 3);
            m_searchField.Offset = new Vector2(m_window.BorderThickness + m_window.LeftEdgeWidth, m_window.Height - m_window.BottomEdgeHeight - m_window.BorderThickness + textFieldPadding.Top);
            m_searchField.Size = new Vector2(m_window.Width - m_searchField.Offset.X - m_window.BorderThickness - m_window.RightEdgeWidth,
                    m_window.Height - m_searchField.Offset.Y - textFieldPadding.Bottom - m_window.BorderThickness);
            base.Render(_spriteBatch);
        }

        public void SearchPrefabs(string _searchValue)
        {
            // Returns early on an empty list, because InsideContent is indexed below.
            if (m_window.InsideContent.Count <= 0 || m_prefabNameList.Count <= 0)
            {
                return;
            }

            int searchIndex = StringSearch(_searchValue, m_prefabNameList);

            LEObjectPrefabEntry searchResult = (LEObjectPrefabEntry)m_window.InsideContent[searchIndex];
            SetInsideCameraPos((int)searchResult.Position.Y);
        }

        int StringSearch(string _searchValue, List<string> _searchList)
        {
            // The default of 0 means that no match, or an empty query, scrolls to the first
            // prefab.
            int desiredIndex = 0;

            for (int i = 0; i < _searchList.Count; i++)
            {
                if (_searchList[i].ToLower() == _searchValue.ToLower())
                {
                    desiredIndex = i;
                    break;
                }

                // This is a case-insensitive substring match in which the first hit wins, e.g.
                // "tree" against ["Rock", "PineTree"] gives 1.
                if (_searchList[i].ToLower().Contains(_searchValue.ToLower()))
                {
                    desiredIndex = i;
                    break;
                }
            }

            return desiredIndex;
        }
    }
}
