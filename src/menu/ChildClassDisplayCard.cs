/*
 * Stores a child class's data and a maximum size for a menu card; Size returns that stored
 * maximum, and the card does nothing else with either value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.menu
{
    public class ChildClassDisplayCard : Dad.GameObject
    {
        private src.player.child.PlayerChildClassData m_classData;
        private Point m_maxSize;

        public Point Size
        {
            get
            {
                return m_maxSize;
            }
        }

        public ChildClassDisplayCard( src.player.child.PlayerChildClassData _classData, Point _maxSize)
        {
            m_classData = _classData;
            m_maxSize = _maxSize;
        }
    }
}
