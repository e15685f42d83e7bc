/*
 * Shows one level chunk as a draggable card in the scene editor. The constructor stacks a white
 * background, the chunk's tile layers, its decorator layers, a drag box and a hover border as
 * components. The drag box's callbacks are raised again as DragStarted and DragEnded with the card
 * attached. Each Update shows the border only while the mouse hovers and, while a tween set by
 * TweenPosition is running, copies the tween's value into Position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using DadQuest.src.leveleditor;
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Dad.components;
using Dad.tween;

namespace DadQuest.src.sceneEditor
{
    public class LevelChunkCard : GameObject
    {
        public delegate void DragEndedHandler(LevelChunkCard _card, Vector2 _posNew, Vector2 _posOld);
        public delegate void DragStartHandler(LevelChunkCard _card, Vector2 _pos);

        private LevelChunkData m_chunkData;
        private MouseDragBox m_dragBox;
        private BorderBox m_highLight;

        private TweenInstance<Vector2> m_posTween;

        public LevelChunkData ChunkData { get { return m_chunkData; } }
        /// <summary>
        /// ToPoint truncates the position to whole pixels. Width and height come from the chunk
        /// properties, the same values as Size.
        /// </summary>
        public Rectangle Bounds { get { return new Rectangle(Position.ToPoint(), new Point(m_chunkData.Properties.Width, m_chunkData.Properties.Height)); } }
        public Point Size { get { return new Point(m_chunkData.Properties.Width, m_chunkData.Properties.Height); } }

        public event DragEndedHandler DragEnded;
        public event DragStartHandler DragStarted;
        public bool MouseHover
        {
            get
            {
                return m_dragBox.MouseHover;
            }
        }

        public LevelChunkCard(LevelChunkData _chunkData)
        {
            m_chunkData = _chunkData;

            Box t_bgBox = new Box(new Point(_chunkData.Properties.Width, _chunkData.Properties.Height), Color.White);
            AddComponent(t_bgBox);

            // Walks the tile layers from last to first, so index 0 is added last. Enum.Parse
            // throws if a layer's ImageSource is not a TextureEnum name.
            for (int i = _chunkData.TileLayers.Count - 1; i >= 0; i--)
            {
                var t_tile = _chunkData.TileLayers[i];
                StaticTilemap t_tmap = new StaticTilemap(Assets.GetTexture2D((TextureEnum)Enum.Parse(typeof(TextureEnum), t_tile.ImageSource)), _chunkData.Properties.NumColumns, _chunkData.Properties.NumRows, new Point(_chunkData.Properties.TileWidth, _chunkData.Properties.TileHeight), t_tile.TileData);
                AddComponent(t_tmap);
            }
            for (int i = 0; i < _chunkData.DecoratorLayers.Count; i++)
            {
                // Each decorator layer gets the whole chunk area at the card's local origin.
                StaticDecoratorLayer t_sdlayer = new StaticDecoratorLayer(_chunkData.DecoratorLayers[i], new Rectangle(0, 0, _chunkData.Properties.Width, _chunkData.Properties.Height));
                AddComponent(t_sdlayer);
            }

            // The drag box covers the whole card, so hovering or dragging anywhere on it counts.
            m_dragBox = new MouseDragBox(Point.Zero, Size);
            // Assigned with =, so these replace any callbacks the drag box already held.
            m_dragBox.DragEnded = DragEndedPrivate;
            m_dragBox.DragStarted = DragStartedPrivate;
            AddComponent(m_dragBox);

            m_highLight = new BorderBox(Size, Assets.GetTexture2D(TextureEnum.Border_White_4px), new Point(8, 8));
            m_highLight.Color = Color.Black;
            AddComponent(m_highLight);
        }

        /// <summary>
        /// Only the new position is passed on.
        /// </summary>
        private void DragStartedPrivate(Vector2 _posOld, Vector2 _posNew)
        {
            if (DragStarted != null)
            {
                DragStarted(this, _posNew);
            }
        }

        /// <summary>
        /// The drag box passes old then new, but DragEnded receives new then old.
        /// </summary>
        private void DragEndedPrivate(Vector2 _posOld, Vector2 _posNew)
        {
            if (DragEnded != null)
            {
                DragEnded(this, _posNew, _posOld);
            }
        }

        public override void Update()
        {
            base.Update();
            m_highLight.Visible = m_dragBox.MouseHover;

            // Once the tween reports Complete, Update no longer writes Position.
            if (m_posTween != null && !m_posTween.Complete)
            {
                Position = m_posTween.Value;
            }
        }

        /// <summary>
        /// Replacing the stored tween makes Update follow only the newest one. The delay is passed
        /// on to Tween.StartVector2.
        /// </summary>
        public void TweenPosition(TweenInstance<Vector2> _tween, float _delay = 0)
        {
            m_posTween = _tween;
            Tween.StartVector2(_tween, _delay);
        }
    }
}
