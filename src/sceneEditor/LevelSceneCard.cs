/*
 * Shows one scene's chunks as a row of LevelChunkCard objects that can be reordered by dragging.
 * Cards are built from the chunk names in the scene data. They are added to the scene alongside
 * this card in Added and removed with it in Removed. Dropping one card on another swaps their
 * places in the list, and PositionChunks lays them out again. A Box around the scene follows
 * m_boundsTween while it runs. While the SceneCardBox has focus, a separator marks the gap after
 * whichever card the mouse is beside.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.sceneEditor
{
    public partial class LevelSceneCard : DQGameObject
    {
        private List<LevelChunkCard> m_chunkCards;
        private SESceneData m_data;

        private Rectangle m_sceneBounds;
        private Box m_sceneBoundsBox;
        private int m_borderThickness;

        private TweenInstance<Vector4> m_boundsTween;

        private List<Vector2> m_chunkOffsets;

        private int m_chunkSeparation;
        private int m_chunkSeparatorWidth;
        private Box m_chunkSeparator;

        private SceneCardBox m_sceneInput;

        public Rectangle Bounds
        {
            get { return m_sceneBounds; }
        }

        public LevelSceneCard(SESceneData _data) : base(null, null)
        {
            m_borderThickness = 10;
            m_data = _data;

            // Both boxes are components of this object; the input box receives the chunk cards
            // later, in Added.
            AddComponent(m_sceneBoundsBox = new Box(Point.Zero, Color.White));
            AddComponent(m_sceneInput = new SceneCardBox());



            m_chunkSeparator = new Box(new Point(m_chunkSeparatorWidth, m_chunkSeparation), Color.Blue);
            m_chunkSeparator.Relative = false;
            m_chunkSeparator.Visible = false;

            AddComponent(m_chunkSeparator);

            InitChunks();
        }

        private void InitChunks()
        {
            m_chunkCards = new List<LevelChunkCard>();

            List<string> chunkNames = m_data.Chunks;

            for (int i = 0; i < chunkNames.Count; i++)
            {
                // Each name must match a ChunkEnum member; an unknown name makes Enum.Parse throw,
                // so the card cannot be built.
                LevelChunkCard card = new LevelChunkCard(LevelChunkData.Create((ChunkEnum)Enum.Parse(typeof(ChunkEnum), chunkNames[i])));

                card.DragEnded += ChunkCard_DragEnded;
                card.DragStarted += ChunkCard_DragStarted;

                m_chunkCards.Add(card);

                // Cards start on this card's layer; a drag moves the dragged card one layer lower,
                // and the drop restores it.
                card.RenderLayer = RenderLayer;
            }

            m_chunkOffsets = new List<Vector2>();
        }

        private void ChunkCard_DragStarted(LevelChunkCard _card, Vector2 _pos)
        {
            _card.RenderLayer = RenderLayer - 1;
        }

        private void ChunkCard_DragEnded(LevelChunkCard _card, Vector2 _posNew, Vector2 _posOld)
        {
            // If no other card is under the mouse, focusIndex stays equal to selectedIndex and the
            // swap leaves the list unchanged.
            int selectedIndex = m_chunkCards.IndexOf(_card);
            int focusIndex = selectedIndex;

            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                if (m_chunkCards[i].MouseHover && m_chunkCards[i] != _card)
                {
                    focusIndex = i;
                    break;
                }
            }

            LevelChunkCard focusCopy = m_chunkCards[focusIndex];

            // A swap, not an insert: dropping A on C in [A, B, C] gives [C, B, A].
            m_chunkCards[focusIndex] = _card;
            m_chunkCards[selectedIndex] = focusCopy;

            _card.RenderLayer = RenderLayer;

            // Every drop lays the cards out again, whether or not the order changed.
            PositionChunks(0.25f);
        }

        public override void Update()
        {
            base.Update();

            if (m_boundsTween != null && !m_boundsTween.Complete)
            {
                // The tween value packs X, Y, width and height, and the box grows by the border
                // thickness on every side. With a border of 10, a 100x50 area at (0, 0) becomes a
                // box at (-10, -10) sized 120x70.
                m_sceneBoundsBox.Offset = new Vector2(m_boundsTween.Value.X, m_boundsTween.Value.Y) - Vector2.One * m_borderThickness;
                m_sceneBoundsBox.Size = new Vector2(m_boundsTween.Value.Z, m_boundsTween.Value.W).ToPoint() + new Point(m_borderThickness * 2, m_borderThickness * 2);
            }

            if (m_sceneInput.InFocus)
            {
                GetMouseInput();
            }
        }

        private void GetMouseInput()
        {
            bool found = false;

            // The mouse in this object's world coordinates, the space where m_sceneBounds and the
            // card positions are compared.
            Vector2 mousePos = Input.Mouse.GetWorldPosition(this);

            if (m_sceneBounds.Contains(mousePos.ToPoint()))
            {
                for (int i = 0; i < m_chunkCards.Count; i++)
                {
                    var card = m_chunkCards[i];

                    float x = card.Position.X + card.Size.X;

                    float xEnd = x + m_chunkSeparation;

                    // The gap after a card runs from its right edge to that edge plus
                    // m_chunkSeparation, both ends excluded; the first gap holding the mouse wins.
                    if (mousePos.X > x && mousePos.X < xEnd)
                    {
                        // Centered in the gap: with a separation of 20 and a marker 4 wide, it
                        // sits 8 pixels past the card's right edge, at the top of the scene
                        // bounds.
                        m_chunkSeparator.Offset = new Vector2(x + (m_chunkSeparation - m_chunkSeparatorWidth) / 2, m_sceneBounds.Y);

                        found = true;

                        break;
                    }
                }
            }

            // Hidden again whenever the mouse is in no gap or outside the scene bounds.
            m_chunkSeparator.Visible = found;
        }

        public override void Added()
        {
            base.Added();

            // PositionChunks runs first because the loop below reads m_chunkOffsets[i] for every
            // card, so that list must hold one offset per card by then.
            PositionChunks(0.25f);

            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                // Cards are added to the scene as objects of their own, which is why Removed has
                // to take each one out again.
                Scene.AddGameObject(m_chunkCards[i], Position + m_chunkOffsets[i]);
                m_sceneInput.Chunks.Add(m_chunkCards[i]);
            }

            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                m_chunkCards[i].Position = Position + m_chunkOffsets[i];
            }
        }

        public override void Removed()
        {
            base.Removed();

            for (int i = 0; i < m_chunkCards.Count; i++)
            {
                Scene.RemoveGameObject(m_chunkCards[i]);
            }
        }
    }
}
