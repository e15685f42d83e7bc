/*
 * Shows one draggable entry per map layer in a scroll window and keeps the list in step with the
 * map through the LEMapLayerCreated and LEMapLayerDeleted events. Layers are not created or
 * deleted here directly. The Create New button opens a tray of layer-type buttons, and those
 * buttons and the Delete key fire CommandEvents carrying AddLayerCommand or DeleteLayerCommand.
 * Dragging an entry to a new slot reorders the list and renumbers every layer's render layer from
 * its index. Selecting an entry opens the control window registered for that layer's type and
 * closes the others.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.leveleditor.commands;
using DadQuest.src.leveleditor.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.leveleditor.windows
{
    public class LELayerManagerWindow : ScrollWindow
    {
        /// <summary>
        /// Entry last chosen through SelectLayer, or null after it is removed. Dragging and
        /// deleting act on this entry.
        /// </summary>
        LELayerEntry m_selectedLayer;

        UIButton m_createButton;

        /// <summary>
        /// Entry order is the render order: index i is drawn at slot i and, after a drag, its layer
        /// gets render layer i.
        /// </summary>
        List<LELayerEntry> m_layers;

        List<UIButton> m_newLayerButtons;

        /// <summary>
        /// At most one control window per layer type, enforced by AddLayerControlWindow.
        /// </summary>
        Dictionary<LEMapLayerType, LEWindow> m_layerControlWindows;

        LEMap m_map;

        int m_newLayerButtonHeight = 32;
        int m_newLayerButtonSpacing = 2;

        public UIButton CreateButton
        {
            get
            {
                return m_createButton;
            }
        }

        public List<LELayerEntry> LayerEntries
        {
            get
            {
                return m_layers;
            }
        }


        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="_width"></param>
        /// <param name="_height"></param>
        public LELayerManagerWindow(LEMap _map, int _width, int _height) : 
            base(_width, _height)
        {
            RenderSetting.Type = RenderSettingType.Relative;

            m_map = _map;

            // Because the window subscribes to these events, entries are also created for layers
            // that the map adds during Load.
            SubscribeToEvent(EventType.LEMapLayerCreated);
            SubscribeToEvent(EventType.LEMapLayerDeleted);

            m_layers = new List<LELayerEntry>();
            m_layerControlWindows = new Dictionary<LEMapLayerType, LEWindow>();

            m_window.TopEdgeHeight = m_window.LeftEdgeWidth = 2;
            m_window.BottomEdgeHeight = 32;

            m_createButton = new UIButton(Assets.GetSpriteFont(FontEnum.Default), "Create New",
                m_window.Offset, 64, m_window.BottomEdgeHeight - 4);
            m_createButton.Pressed = CreateButtonPressed;
            AddComponent(m_createButton);

            m_newLayerButtons = new List<UIButton>();
            int numLayers = Enum.GetNames(typeof(LEMapLayerType)).Length;
            for (int i = 0; i < Enum.GetNames(typeof(LEMapLayerType)).Length; i++)
            {
                // One button is made for each enum name, and the button at the last index is
                // labelled Cancel instead of an enum name. Every tray button starts hidden and
                // inactive until the tray opens.
                string text = i < numLayers - 1 ? Enum.GetName(typeof(LEMapLayerType), i) : "Cancel";
                UIButton newLayerButton = new UIButton(Assets.GetSpriteFont(FontEnum.Default),
                    text, m_window.Offset
                    + new Vector2(0, i * (m_newLayerButtonHeight + m_newLayerButtonSpacing)),
                    64, m_newLayerButtonHeight);
                newLayerButton.Visible = newLayerButton.Active = false;
                newLayerButton.Pressed = NewLayerButtonPressed;
                AddComponent(newLayerButton);
                m_newLayerButtons.Add(newLayerButton);
            }

            m_window.Title = "Layers";
        }

        /// <summary>
        /// Called when this object has been added to a scene
        /// </summary>
        public override void Added()
        {
            base.Added();
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            // Both cases look up the entry by layer reference, so a repeated event cannot add a
            // second entry for the same layer or remove one twice.
            switch (_gameEvent.Type)
            {
                case EventType.LEMapLayerDeleted:
                    // Delete entry when layer is deleted, unless command caused it
                    if (GetLayerEntry(((LEMapLayerEvent)_gameEvent).MapLayer) != null)
                    {
                        RemoveEntry(((LEMapLayerEvent)_gameEvent).MapLayer);
                    }
                    break;
                case EventType.LEMapLayerCreated:
                    // Create entry when layer is created, unless command caused it
                    if (GetLayerEntry(((LEMapLayerEvent)_gameEvent).MapLayer) == null)
                    {
                        AddNewLayerEntry(((LEMapLayerEvent)_gameEvent).MapLayer);
                    }
                    break;
            }
        }

        public void AddNewLayerEntry(LELayer _layer)
        {
            LELayerEntry entry = new LELayerEntry(_layer);
            // The new layer's render layer is the entry count before adding, which places it after
            // every existing layer; with three entries it gets 3. AddEntry then selects it.
            _layer.GameObject.RenderLayer = LayerEntries.Count;
            AddEntry(entry);
            Scene.AddGameObject(entry);
        }

        public void AddLayerControlWindow(LEMapLayerType _layerType, LEWindow _window)
        {
            // A second window for the same type throws instead of replacing the first.
            if(m_layerControlWindows.ContainsKey(_layerType))
            {
                throw new Exception("Layer window of layer type" + _layerType.ToString() + " already exists");
            }
            m_layerControlWindows.Add(_layerType, _window);
        }

        public void NewLayerButtonPressed(UIButton _button)
        {
            // Create new layer if it's a layer button (skip Cancel button)
            if(Enum.GetNames(typeof(LEMapLayerType)).Contains(_button.Text))
            {
                LEMapLayerType layerType = (LEMapLayerType)Enum.Parse(typeof(LEMapLayerType), _button.Text);
                // Names read like New Tileset, so several layers of one type share the same name.
                string layerName = "New " + layerType.ToString();
                // The layer is not created here. Its entry appears when LEMapLayerCreated reaches
                // HandleEvent.
                EventManager.FireEvent(new CommandEvent(EventType.Command,
                    new AddLayerCommand(m_map, layerType, layerName)));
            }
            // The tray closes after either a layer choice or Cancel.
            CloseButtonTray();
        }

        public void CloseButtonTray()
        {
            // Meant to follow CreateButtonPressed, because it subtracts the same trayHeight added
            // there and resets the bottom edge to 32. Example: 4 buttons give 4 * (32 + 2) - 28 =
            // 108.
            int trayHeight = (m_newLayerButtons.Count * (m_newLayerButtonHeight +
                m_newLayerButtonSpacing)) - 28;
            m_window.BottomEdgeHeight = 32;
            m_window.Height -= trayHeight;

            m_createButton.Visible = m_createButton.Active = true;
            for (int i = 0; i < m_newLayerButtons.Count; i++)
            {
                m_newLayerButtons[i].Visible = m_newLayerButtons[i].Active = false;
            }
        }

        public void CreateButtonPressed(UIButton _button)
        {
            m_createButton.Visible = m_createButton.Active = false;
            int trayHeight = (m_newLayerButtons.Count * (m_newLayerButtonHeight + 
                m_newLayerButtonSpacing)) - 28;
            // The bottom edge and the window height both grow by the amount CloseButtonTray later
            // removes, so the tray buttons stacked at the bottom edge stay inside the window.
            m_window.BottomEdgeHeight += trayHeight;
            m_window.Height += trayHeight;

            for(int i = 0; i < m_newLayerButtons.Count; i++)
            {
                m_newLayerButtons[i].Visible = m_newLayerButtons[i].Active = true;
            }
        }

        /// <summary>
        /// Overridden from ScrollArea to properly position layer entries at runtime
        /// </summary>
        /// <param name="_gameObject"></param>
        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);

            // Stacks entries: y is the current content height plus 4, then the height grows by the
            // text box height plus 4. With 20 pixel text boxes, the first entry goes to y 4 and
            // the second to y 28. Update later moves entries toward their index slots.
            _gameObject.Position = new Vector2(2, m_contentHeight + 4);
            m_contentHeight += ((LELayerEntry)_gameObject).TextBox.Size.Y + 4;
        }

        public void AddEntry(LELayerEntry _layerEntry)
        {
            AddContent(_layerEntry);
            m_layers.Add(_layerEntry);
            // Every added entry becomes the selected one.
            SelectLayer(_layerEntry);
        }

        public void RemoveEntry(LELayer _mapLayer)
        {
            LELayerEntry entry = GetLayerEntry(_mapLayer);
            if(entry != null)
            {
                RemoveEntry(entry);
            }
        }

        public void RemoveEntry(LELayerEntry _layerEntry)
        {
            m_layers.Remove(_layerEntry);
            if (m_selectedLayer == _layerEntry)
            {
                m_selectedLayer = null;
            }
            // Without a scene the entry is only dropped from the list.
            if(Scene != null)
            {
                Scene.RemoveGameObject(_layerEntry);
            }
            // Reverses the ContentAdded bookkeeping by the same amount, clamped at zero.
            m_contentHeight = Math.Max(0, m_contentHeight - (_layerEntry.TextBox.Size.Y + 4));
        }

        public LELayerEntry GetLayerEntry(LELayer _mapLayer)
        {
            // Compares by reference; returns null when the layer has no entry.
            for(int i = 0; i < m_layers.Count; i++)
            {
                if(m_layers[i].MapLayer == _mapLayer)
                {
                    return m_layers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Update - Called each game update for updating game logic
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Update Entry positions, except ones being dragged
            for (int i = 0; i < m_layers.Count; i++)
            {
                LELayerEntry entry = m_layers[i];
                if(!entry.Dragging)
                {
                    // Each frame, an entry moves a fraction 20 * DeltaTime of the way to slot y =
                    // 4 + i * 36. At 60 updates per second that is about a third of the remaining
                    // distance, so reordering the list animates entries into place.
                    entry.Position = Vector2.Lerp(entry.Position,
                    new Vector2(4, 4 + (i * 36)), 20 * Time.DeltaTime);
                    entry.RenderLayer = RenderLayer - 1;
                }
                else
                {
                    // A dragged entry is left where the drag puts it and gets a render layer one
                    // below the resting entries.
                    entry.RenderLayer = RenderLayer - 2;
                }                
            }

            // The action buttons are pinned to the bottom edge every frame and stretched to the
            // window width minus 8. The tray buttons are stacked below that position.
            Vector2 actionButtonPos = new Vector2(m_window.Offset.X + 4, m_window.Height - m_window.BottomEdgeHeight);
            m_createButton.Offset = actionButtonPos;
            m_createButton.Width = m_window.Width - 8;
            for (int i = 0; i < m_newLayerButtons.Count; i++)
            {
                m_newLayerButtons[i].Offset = actionButtonPos +  new Vector2(0, i * (m_newLayerButtonHeight + m_newLayerButtonSpacing));
                m_newLayerButtons[i].Width = m_window.Width - 8;
            }

            // Input is ignored unless the window has focus. Mouse handling also needs the cursor
            // inside the viewport, but the release check does not, so a drop outside the viewport
            // still ends the drag.
            if (m_window.InFocus)
            {
                HandleKeyboardInput();

                if (m_window.Viewport.Bounds.Contains(Input.Mouse.Position))
                {
                    HandleMouseInput();
                }
                HandleDragRelease();
            }
        }

        private void HandleKeyboardInput()
        {
            // The entry itself is removed in HandleEvent once LEMapLayerDeleted arrives.
            if(Input.Keyboard.Pressed(Keys.Delete) && m_selectedLayer != null)
            {
                // Delete layer on Delete key
                EventManager.FireEvent(new CommandEvent(EventType.Command,
                    new DeleteLayerCommand(m_map, m_selectedLayer.MapLayer)));
            }
        }

        /// <summary>
        /// Move layer to new render position when LMB released on layer entry,
        /// or cancel drag if no position change occured
        /// </summary>
        private void HandleDragRelease()
        {
            if (Input.Mouse.LeftReleased && m_selectedLayer != null &&
                m_selectedLayer.Dragging)
            {
                // The other entries rest at their slots, so their y values mark the gaps. Dropping
                // above the first entry or below the last clamps to the ends. Otherwise the gap
                // between i and i + 1 decides: moving up inserts after i, and moving down uses i
                // because removing the entry shifts later ones left. Example: in [A, B, C, D], A
                // dropped between C and D gives newPos 2 and [B, C, A, D]; D dropped between A and
                // B gives newPos 1 and [A, D, B, C].
                int currPos = m_layers.IndexOf(m_selectedLayer);
                int newPos = currPos;
                if (m_selectedLayer.Position.Y < m_layers[0].Position.Y)
                {
                    newPos = 0;
                }
                else if (m_selectedLayer.Position.Y > m_layers[m_layers.Count - 1].Position.Y)
                {
                    newPos = m_layers.Count - 1;
                }
                else
                {
                    for (int i = 0; i < m_layers.Count - 1; i++)
                    {
                        if (m_layers[i].Position.Y < m_selectedLayer.Position.Y &&
                            m_layers[i + 1].Position.Y > m_selectedLayer.Position.Y)
                        {
                            newPos = i < currPos ? i + 1 : i;
                        }
                    }
                }

                if (newPos != currPos)
                {
                    m_layers.Remove(m_selectedLayer);
                    m_layers.Insert(newPos, m_selectedLayer);

                    // Release drag
                    m_selectedLayer.StopDrag();

                    // Update render positions in render order
                    for (int i = 0; i < m_layers.Count; i++)
                    {
                        // Every layer is renumbered 0 to n - 1 from its list index, not just the
                        // moved one, and each is notified through RenderLayerChanged.
                        LELayerEntry entry = m_layers[i];
                        entry.MapLayer.GameObject.RenderLayer = i;
                        entry.MapLayer.RenderLayerChanged(i);
                    }
                }
                else
                {
                    // Cancel drag if no position update
                    m_selectedLayer.CancelDrag();
                }

            }
        }

        public void HandleMouseInput()
        {
            // The mouse is taken in the window's inside camera space minus the viewport origin so
            // it can be tested against the entries' text box bounds.
            Vector2 mousePos = Input.Mouse.GetWorldPosition(m_window.InsideCamera, Vector2.One) - 
                new Vector2(m_window.Viewport.X, m_window.Viewport.Y);

            if (Input.Mouse.LeftClicked)
            {
                // Select new layer if not dragging
                if (m_selectedLayer == null || !m_selectedLayer.Dragging)
                {
                    HandleMouseClick(mousePos);
                }
            }
            if (Input.Mouse.LeftDown)
            {
                // A drag starts only while the button is held over the selected entry and the
                // mouse moved more than 1 pixel vertically this frame, so a plain click selects
                // without dragging.
                if ((m_selectedLayer != null &&
                    m_selectedLayer.Dragging == false) &&
                    m_selectedLayer.TextBox.Bounds.Contains(mousePos)
                    && Math.Abs(Input.Mouse.PositionDelta.Y) > 1)
                {
                    m_selectedLayer.StartDrag();
                }
            }
        }

        public void SelectLayer(LELayerEntry _layerEntry)
        {
            // Selecting also stops any drag on all other entries.
            m_selectedLayer = _layerEntry;
            _layerEntry.Select();

            // Unselect all other entry windows
            foreach (LELayerEntry entry in m_layers)
            {
                if (entry != m_selectedLayer)
                {
                    entry.UnSelect();
                    entry.StopDrag();
                }
            }

            // Set focus to layer specific menu window if it is of that type,
            // close otherwise
            foreach (LEMapLayerType layerType in m_layerControlWindows.Keys)
            {
                // Every registered window is visited: the one matching the selected layer's type
                // receives the layer and opens, and all others close. A null MapLayer closes all
                // of them.
                if (m_selectedLayer.MapLayer != null && 
                    m_selectedLayer.MapLayer.LayerType == layerType)
                {
                    m_layerControlWindows[layerType].SetMapLayer(m_selectedLayer.MapLayer);
                    m_layerControlWindows[layerType].SetOpen(true);

                    // Specific helper code to show tileset menus settings
                    if(layerType == LEMapLayerType.Tileset)
                    {
                        // The casts assume the Tileset window is an LETilesetWindow and a Tileset
                        // layer is an LETilemapLayer. The window is then filled from the layer's
                        // tileset name, auto-tiling flag and collision layer.
                        LETilesetWindow tilesetSelectorWindow = 
                            (LETilesetWindow)m_layerControlWindows[layerType];
                        LETilemapLayer tileLayer = (LETilemapLayer)m_selectedLayer.MapLayer;

                        tilesetSelectorWindow.SetTileset(tileLayer.TilesetName);
                        tilesetSelectorWindow.SetAutotile(tileLayer.AutoTiling);
                        tilesetSelectorWindow.SetCollisionField(tileLayer.CollisionLayer);
                    }
                    
                }
                else
                {
                    m_layerControlWindows[layerType].SetOpen(false);
                }
            }
        }

        public void HandleMouseClick(Vector2 mousePos)
        {
            // Only the first entry whose text box contains the point is selected.
            foreach (LELayerEntry entry in m_layers)
            {
                if (entry.TextBox.Bounds.Contains(mousePos))
                {
                    // Select entry
                    entry.MousePressed();

                    // Open layer control window
                    SelectLayer(entry);
                    break;
                }
            }
        }
    }
}
