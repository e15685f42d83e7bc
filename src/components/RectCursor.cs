/*
 * A Graphic that draws an unfilled rectangle outline of a set size, thickness and color at its
 * world position. Resize changes only the size, which Size reports.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.components
{
    public class RectCursor : Graphic
    {
        private int m_width;
        private int m_height;
        private int m_thickness;
        private Color m_color;

        public RectCursor(int _width, int _height, int _thickness, Color _color)
        {
            m_width = _width;
            m_height = _height;
            m_thickness = _thickness;
            m_color = _color;
        }

        public Point Size { get { return new Point(m_width, m_height); } }

        public void Resize(int _width, int _height)
        {
            m_width = _width;
            m_height = _height;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);

            // WorldPos is truncated to whole pixels, and the outline is drawn after the base
            // render.
            DrawHelper.DrawBorder(_spriteBatch,
                new Rectangle((int)WorldPos.X, (int)WorldPos.Y, m_width, m_height), m_thickness, m_color);
        }
    }
}
