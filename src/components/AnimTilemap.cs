/*
 * Animates a tilemap by pre-rendering one whole-map texture for each animation frame and cycling
 * through them. InitTexture builds NumFrames render targets through CreateFrame. Update advances a
 * frame index at FrameRate frames per second and points m_render at the current frame. Removed
 * disposes the targets. Each tile number in the map looks up a list of source tile numbers, one
 * per frame.
 */
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace DadQuest.src.components
{
    public class AnimTilemapAnim
    {
        public int NumFrames;
        public float FrameRate;
        /// <summary>
        /// Maps a tile number in the map to the source tile to draw on each frame. A list shorter
        /// than NumFrames keeps showing its last entry for the remaining frames.
        /// </summary>
        public Dictionary<int, List<int>> Anims;
    }

    public class AnimTilemap : StaticTilemap
    {
        public AnimTilemapAnim AnimData
        {
            get
            {
                return m_anim;
            }
        }

        private AnimTilemapAnim m_anim;
        private List<RenderTarget2D> m_renderFrames;

        private float m_timer;
        private int m_frameIndex;

        public AnimTilemap(Texture2D _sourceTex, int _width, int _height, Point _tileSize, string _data, AnimTilemapAnim _anim) : 
            base(_sourceTex, _width, _height, _tileSize, _data)
        {
            m_anim = _anim;
            // This only reserves capacity. The list stays empty until InitTexture fills it, and
            // until then Update does not switch frames.
            m_renderFrames = new List<RenderTarget2D>(_anim.NumFrames);
        }

        public AnimTilemap(Texture2D _sourceTex, int _width, int _height, Point _tileSize, int[,] _data, AnimTilemapAnim _anim) :
            base(_sourceTex, _width, _height, _tileSize, _data)
        {
            m_anim = _anim;
            m_renderFrames = new List<RenderTarget2D>(_anim.NumFrames);
        }

        public override void Update()
        {
            base.Update();

            if (m_renderFrames.Count > 0)
            {
                // m_timer accumulates fractional frames. For example, FrameRate 10 and DeltaTime
                // 0.05 add 0.5, so the frame advances on every second update.
                m_timer += m_anim.FrameRate * Dad.Time.DeltaTime;

                if (m_timer >= 1.0f)
                {
                    // One long update can cover several frames: a timer of 2.3 advances two frames
                    // and leaves 0.3. The index wraps to 0 after NumFrames - 1.
                    while(m_timer >= 1.0f)
                    {
                        m_timer -= 1.0f;

                        m_frameIndex++;
                        if (m_frameIndex == m_anim.NumFrames)
                        {
                            m_frameIndex = 0;
                        }
                    }
                }

                // Swapping m_render selects which pre-rendered frame is current; no redraw happens
                // here.
                m_render = m_renderFrames[m_frameIndex];
            }
        }

        protected override void InitTexture(SpriteBatch _spriteBatch)
        {
            for (int i = 0; i < m_anim.NumFrames; i++)
            {
                m_renderFrames.Add(CreateFrame(_spriteBatch, i));
            }

            m_render = m_renderFrames[0];
        }

        public override void Removed()
        {
            base.Removed();

            // The render targets are graphics resources created by this component, so they are
            // disposed here. Clearing the list afterwards makes Update stop switching frames.
            for (int i = 0; i < m_renderFrames.Count; i++)
            {
                m_renderFrames[i].Dispose();
            }

            m_renderFrames.Clear();
        }

        private RenderTarget2D CreateFrame(SpriteBatch _spriteBatch, int _frameNum)
        {
            if (_frameNum < 0 || _frameNum > m_anim.NumFrames)
            {
                return null;
            }

            // Each frame covers the whole map: columns times tile width by rows times tile height.
            RenderTarget2D tilemapRender = new RenderTarget2D(Dad.DadEngine.Instance.GraphicsDevice, m_numColumns * m_tileSize.X, m_numRows * m_tileSize.Y);

            // Drawing is redirected into the new target. Setting the target back to null at the
            // end restores the back buffer for later drawing.
            Dad.DadEngine.Instance.GraphicsDevice.SetRenderTarget(tilemapRender);
            Dad.DadEngine.Instance.GraphicsDevice.Clear(Color.Transparent);

            _spriteBatch.Begin();
            for (int i = 0; i < m_numRows; i++)
            {
                for (int j = 0; j < m_numColumns; j++)
                {
                    int tileNum = m_map[i, j];
                    // -1 marks an empty cell, and nothing is drawn for it.
                    if (tileNum != -1 && m_anim.Anims[tileNum] != null)
                    {
                        Point renderPos = new Point(j * m_tileSize.X, i * m_tileSize.Y);

                        // Example: for a list {4, 5} and frame 3, the list is too short, so tile 5
                        // is drawn. An empty list falls back to tile 0.
                        int animTileNum = 0;
                        List<int> anim = m_anim.Anims[tileNum];
                        if (anim.Count > _frameNum)
                        {
                            animTileNum = anim[_frameNum];
                        }
                        else if (anim.Count > 0)
                        {
                            animTileNum = anim[anim.Count - 1];
                        }

                        Point sourcePos = GetSourcePosition(animTileNum).ToPoint();

                        _spriteBatch.Draw(m_sourceTex, renderPos.ToVector2(),
                                    new Rectangle(sourcePos.X, sourcePos.Y, m_tileSize.X, m_tileSize.Y),
                                    Color.White, 0.0f, Vector2.Zero, m_scale, SpriteEffects.None, 0.5f);
                    }
                }
            }

            _spriteBatch.End();

            Dad.DadEngine.Instance.GraphicsDevice.SetRenderTarget(null);

            return tilemapRender;
        }
    }
}
