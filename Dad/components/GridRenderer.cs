// GridRenderer: draws the lines of a grid of equal cells.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad.components
{
    /// <summary>Lines of the given thickness around Columns by Rows cells, from WorldPos.</summary>
    public class GridRenderer : Graphic
    {
        /// <summary>
        /// Cell counts; the grid draws one more line than cells in each direction, so 0 columns
        /// still gives one vertical line.
        /// </summary>
        private readonly int m_columns;
        private readonly int m_rows;
        private readonly int m_cellWidth;
        private readonly int m_cellHeight;
        private readonly int m_thickness;

        public GridRenderer(int _columns, int _rows, int _cellWidth, int _cellHeight, Color _color, int _thickness)
        {
            m_columns = _columns;
            m_rows = _rows;
            m_cellWidth = _cellWidth;
            m_cellHeight = _cellHeight;
            m_thickness = _thickness;
            Color = _color;
        }

        /// <summary>
        /// Size of the cells alone; lines of m_thickness start at each cell edge and reach right or
        /// down, so the last ones lie past Width and Height.
        /// </summary>
        public override int Width { get { return m_columns * m_cellWidth; } }
        public override int Height { get { return m_rows * m_cellHeight; } }

        public override void Render(SpriteBatch _spriteBatch)
        {
            if (!Visible)
                return;
            Point position = WorldPos.ToPoint();
            // E.g. 3 columns of 16 pixels draw vertical lines at 0, 16, 32 and 48 from the left
            // edge, each Height long.
            for (int column = 0; column <= m_columns; column++)
                DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(position.X + column * m_cellWidth, position.Y, m_thickness, Height), Color);
            for (int row = 0; row <= m_rows; row++)
                DrawHelper.DrawRectangle(_spriteBatch, new Rectangle(position.X, position.Y + row * m_cellHeight, Width, m_thickness), Color);
        }
    }
}
