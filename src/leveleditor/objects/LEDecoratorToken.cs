/*
 * A draggable decoration in the editor. Init builds a centred sprite and a matching mouse drag box
 * from DecoratorData, replacing any earlier components. During a drag the token renders on render
 * layer -10000. When the drag ends it fires a move command event and returns to its map layer's
 * render layer. GetData copies the texture and rectangle out with the current position for saving.
 */
using DadQuest.src.components;
using DadQuest.src.leveleditor.commands;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace DadQuest.src.leveleditor.objects
{
    public class LEDecoratorToken : Dad.GameObject
    {
        public bool InitialPlacement;

        public Dad.components.Sprite Sprite
        {
            get
            {
                return m_sprite;
            }
        }
        public MouseDragBox DragBox
        {
            get
            {
                return m_dragBox;
            }
        }
        public bool Selected
        {
            get
            {
                return m_selected;
            }
        }
        public Rectangle Bounds
        {
            get
            {
                return m_dragBox.Rect;
            }
        }
        public LEDecoratorLayer MapLayer
        {
            get
            {
                return m_mapLayer;
            }
            set
            {
                m_mapLayer = value;
            }
        }

        private Dad.components.Sprite m_sprite;
        private MouseDragBox m_dragBox;

        private DecoratorData m_data;

        private bool m_initialPlacement;
        /// <summary>
        /// A new token starts selected, so a click inside it can enable dragging straight away.
        /// </summary>
        private bool m_selected = true;

        private LEDecoratorLayer m_mapLayer;

        public LEDecoratorToken()
        {

        }

        public LEDecoratorToken(DecoratorData _decoratorData) : this()
        {
            Init(_decoratorData);
        }

        public void Init(DecoratorData _decoratorData)
        {
            // Clearing components first lets Init run again on a pooled token without stacking
            // sprites and drag boxes.
            RemoveAllComponents();

            m_data = _decoratorData;

            // The texture name must match a TextureEnum member name exactly, because this
            // Enum.Parse overload is case-sensitive.
            object texEnum = Enum.Parse(typeof(TextureEnum), _decoratorData.SourceTex);
            if (texEnum == null)
            {
                throw new Exception("FAILED TO CREATE DECORATOR TOKEN. Texture of name " + _decoratorData.SourceTex + " not found");
            }

            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D((TextureEnum)texEnum), _decoratorData.SourceRect);
            // Example: a 64 by 32 source rectangle gives origin (32, 16) and a drag box at (-32,
            // -16) of size 64 by 32, so both are centred on Position. Odd sizes round down, so a
            // width of 33 gives 16.
            m_sprite.Origin = new Vector2(_decoratorData.SourceRect.Width / 2, _decoratorData.SourceRect.Height / 2);
            AddComponent(m_sprite);

            m_dragBox = new MouseDragBox(new Point(-_decoratorData.SourceRect.Width / 2, -_decoratorData.SourceRect.Height / 2),
                                                    _decoratorData.SourceRect.Size);
            m_dragBox.DragStarted = DragStarted;
            m_dragBox.DragEnded = DragEnded;
            AddComponent(m_dragBox);

            Position = _decoratorData.Position;
        }

        private void DragStarted(Vector2 _oldPos, Vector2 _newPos)
        {
            RenderLayer = -10000; // Move to top during move
        }

        private void DragEnded(Vector2 _oldPos, Vector2 _newPos)
        {
            // The move is sent as a Command event holding the old and new positions, so whoever
            // handles Command events receives it as a command object.
            Dad.EventManager.FireEvent(new events.CommandEvent(events.EventType.Command,
            new MoveGameObjectCommand(this, _oldPos, _newPos)));

            // Without a map layer, the token falls back to render layer 0.
            RenderLayer = m_mapLayer == null ? 0 : m_mapLayer.GameObject.RenderLayer; // Move back after move.
        }

        public void Select()
        {
            m_selected = true;
        }

        public void Unselect()
        {
            // Once disabled, the drag box is only re-enabled in Update by a click inside it while
            // the token is selected again.
            m_dragBox.Enabled = false;

            m_selected = false;

            RenderLayer = m_mapLayer == null ? 0 : m_mapLayer.GameObject.RenderLayer;
        }

        public override void Update()
        {
            base.Update();

            // On a left click, a selected token enables dragging if the click falls inside its box
            // in world coordinates. Any other click restores the layer's render layer.
            if (Dad.input.Input.Mouse.LeftClicked)
            {
                if (m_dragBox != null && m_selected)
                {
                    if (m_dragBox.Rect.Contains(Dad.input.Input.Mouse.GetWorldPosition(this)))
                    {
                        m_dragBox.Enabled = true;
                    }
                    else
                    {
                        RenderLayer = m_mapLayer == null ? 0 : m_mapLayer.GameObject.RenderLayer;
                    }
                }
                else
                {
                    RenderLayer = m_mapLayer == null ? 0 : m_mapLayer.GameObject.RenderLayer;
                }
            }
        }

        public DecoratorData GetData()
        {
            // Builds a fresh object instead of returning m_data, so the saved position is the
            // token's current one rather than the position it was loaded with.
            return new DecoratorData(m_data.SourceTex, m_data.SourceRect)
            {
                Position = Position
            };
        }
    }
}
