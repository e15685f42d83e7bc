// StaticDecoratorLayer: draws a chunk's decoration layer once into a texture the size of the
// chunk, then draws that texture each frame.
using System;
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor
{
    /// <summary>
    /// The decorations of one layer, baked on Start into a texture covering _bounds (relative to
    /// the owner's position) and drawn at the owner's position plus the bounds' corner. Decorations
    /// outside the bounds are cut off.
    /// </summary>
    public class StaticDecoratorLayer : Graphic
    {
        private DecoratorLayerData m_data;
        private Rectangle m_bounds;
        private RenderTarget2D m_render;

        public StaticDecoratorLayer(DecoratorLayerData _data, Rectangle _bounds)
        {
            m_data = _data;
            m_bounds = _bounds;
            m_offset = new Vector2(_bounds.X, _bounds.Y);
        }

        public override int Width { get { return m_bounds.Width; } }
        public override int Height { get { return m_bounds.Height; } }

        public override void Start()
        {
            base.Start();
            if (m_render == null && m_data.Decorators.Count > 0)
            {
                InitTexture();
            }
        }

        private void InitTexture()
        {
            GraphicsDevice device = DadEngine.Instance.GraphicsDevice;
            m_render = new RenderTarget2D(device, Math.Max(1, m_bounds.Width), Math.Max(1, m_bounds.Height));
            using (SpriteBatch spriteBatch = new SpriteBatch(device))
            {
                device.SetRenderTarget(m_render);
                device.Clear(Color.Transparent);
                spriteBatch.Begin();
                for (int i = 0; i < m_data.Decorators.Count; ++i)
                {
                    DecoratorData decorator = m_data.Decorators[i];
                    Texture2D texture = Assets.GetTexture2D((TextureEnum)Enum.Parse(typeof(TextureEnum), decorator.SourceTex));
                    // Position is the decoration's centre, in the chunk's own coordinates.
                    Vector2 topLeft = decorator.Position - decorator.SourceRect.Size.ToVector2() / 2.0f - new Vector2(m_bounds.X, m_bounds.Y);
                    spriteBatch.Draw(texture, topLeft, decorator.SourceRect, Color.White);
                }
                spriteBatch.End();
                device.SetRenderTarget(null);
            }
        }

        public override void Removed()
        {
            base.Removed();
            m_render?.Dispose();
            m_render = null;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible || m_render == null)
                return;
            _spriteBatch.Draw(m_render, WorldPos, null, DrawColor(Color), 0f, Vector2.Zero, m_scale, SpriteEffects.None, 0f);
        }
    }
}
