// LEObjectToken: one placed object of a level editor object layer, dragged about on the map.
using System;
using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.leveleditor.commands;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor.objects
{
    /// <summary>
    /// Editor stand-in for one object instance: it shows the prefab's sprite (or a marked box
    /// with the prefab's name where the prefab has none), holds the instance's ID, state, tag and
    /// connections for the object instance window, and is moved with the mouse. Tokens come from
    /// the "LevelEditor" pool, so Init rebuilds everything but the place the pool spawned it at
    /// (the instance's X and Y on load, the mouse when taken from the prefab list).
    /// </summary>
    public class LEObjectToken : GameObject
    {
        /// <summary>Size of the box drawn for a prefab without a sprite.</summary>
        private const int MarkerSize = 32;

        private ObjectPrefabData m_prefabData;
        private string m_prefabName;
        private string m_className;

        private MouseDragBox m_dragBox;
        private Rectangle m_localBounds;

        private bool m_selected;
        private bool m_initialPlacement;

        public string ID;
        public string State;
        public List<string> Connections;

        public LEObjectLayer ObjectLayer;

        public string PrefabName { get { return m_prefabName; } }

        /// <summary>The states the prefab offers, for the state list window.</summary>
        public List<string> PrefabStates
        {
            get { return m_prefabData != null && m_prefabData.States != null ? m_prefabData.States : new List<string>(); }
        }

        public MouseDragBox DragBox { get { return m_dragBox; } }
        public bool Selected { get { return m_selected; } }

        public LEObjectToken()
        {
        }

        public void Init(ObjectInstanceData _instanceData)
        {
            RemoveAllComponents();

            m_prefabName = _instanceData.PrefabName;
            m_className = _instanceData.ClassName;
            m_prefabData = LevelEditor.GetPrefabData(m_prefabName);

            ID = _instanceData.ID;
            State = _instanceData.State;
            Tag = _instanceData.Tag;
            Connections = _instanceData.Connections != null ? new List<string>(_instanceData.Connections) : null;

            m_selected = false;
            m_initialPlacement = false;

            TextureEnum texture;
            ObjectSpriteData spriteData = m_prefabData != null ? m_prefabData.Sprite : null;
            if (spriteData != null && Enum.TryParse(spriteData.SourceTex, out texture))
            {
                Sprite sprite = new Sprite(Assets.GetTexture2D(texture),
                    new Rectangle(spriteData.SourceX, spriteData.SourceY, spriteData.SourceWidth, spriteData.SourceHeight));
                sprite.Origin = new Vector2(spriteData.SourceOriginX, spriteData.SourceOriginY);
                AddComponent(sprite);

                m_localBounds = new Rectangle(-spriteData.SourceOriginX, -spriteData.SourceOriginY, spriteData.SourceWidth, spriteData.SourceHeight);
            }
            else
            {
                AddComponent(new Box(new Point(MarkerSize, MarkerSize), new Color(255, 140, 0, 160)));

                TextBox label = new TextBox(Assets.GetSpriteFont(FontEnum.Default), m_prefabName ?? "", Color.Black);
                label.Size = label.TextSize;
                label.Offset = new Vector2(0, -label.Size.Y);
                AddComponent(label);

                m_localBounds = new Rectangle(0, 0, MarkerSize, MarkerSize);
            }

            m_dragBox = new MouseDragBox(m_localBounds.Location, m_localBounds.Size);
            m_dragBox.SnapEnabled = false;
            m_dragBox.PositionChanged = DragMoved;
            m_dragBox.DragEnded = DragEnded;
            AddComponent(m_dragBox);
        }

        /// <summary>
        /// The token was just taken from the prefab list and follows the mouse until it is let go;
        /// that first drop is where it is placed, not a move to undo.
        /// </summary>
        public void StartInitialPlacement()
        {
            m_initialPlacement = true;
        }

        public void StartDrag()
        {
            m_dragBox.StartDrag(Input.Mouse.GetWorldPosition(this).ToPoint());
        }

        public void Select()
        {
            m_selected = true;
        }

        public void Unselect()
        {
            m_selected = false;
        }

        /// <summary>
        /// Keeps listeners such as the instance window's X and Y fields following the drag.
        /// </summary>
        private void DragMoved(Vector2 _oldPos, Vector2 _newPos)
        {
            EventManager.FireEvent(new GameObjectMovedEvent(EventType.GameObjectMoved, this, _oldPos, _newPos));
        }

        private void DragEnded(Vector2 _oldPos, Vector2 _newPos)
        {
            if (m_initialPlacement)
            {
                m_initialPlacement = false;
                return;
            }

            // Sent as a command so the move can be undone back to where the drag began.
            EventManager.FireEvent(new CommandEvent(EventType.Command, new MoveGameObjectCommand(this, _oldPos, _newPos)));
        }

        public override void Update()
        {
            base.Update();

            // A click that lands on the map (the layer takes focus) selects the token under the
            // mouse and clears the selection of the others.
            if (Input.Mouse.LeftClicked && ObjectLayer != null && ObjectLayer.InFocus)
            {
                if (m_dragBox.Rect.Contains(Input.Mouse.GetWorldPosition(this).ToPoint()))
                {
                    Select();
                    ObjectLayer.SelectObject(this);
                }
                else if (!m_dragBox.Dragging)
                {
                    Unselect();
                }
            }
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            if (m_selected)
            {
                DrawHelper.DrawBorder(_spriteBatch, new Rectangle(Position.ToPoint() + m_localBounds.Location, m_localBounds.Size), 1, Color.Blue);
            }
        }

        /// <summary>
        /// A fresh copy of the instance as it now is, for saving.
        /// </summary>
        public ObjectInstanceData GetData()
        {
            ObjectInstanceData data = new ObjectInstanceData(m_prefabData);
            data.PrefabName = m_prefabName;
            data.ClassName = m_className;
            data.ID = ID;
            data.X = Position.X;
            data.Y = Position.Y;
            data.State = State;
            data.Tag = Tag;
            data.Connections = Connections != null ? new List<string>(Connections) : null;
            return data;
        }
    }
}
