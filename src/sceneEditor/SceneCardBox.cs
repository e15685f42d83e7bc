// SceneCardBox: the input area of a scene card in the scene editor, spanning its chunk cards.
using System.Collections.Generic;
using DadQuest.src.leveleditor;
using Microsoft.Xna.Framework;

namespace DadQuest.src.sceneEditor
{
    /// <summary>
    /// Takes focus when the editor's input manager finds the mouse inside the rectangle that
    /// holds all of its chunk cards, gaps between them included.
    /// </summary>
    public class SceneCardBox : UIElement
    {
        public List<LevelChunkCard> Chunks { get; } = new List<LevelChunkCard>();

        public override bool PointInside(Point _point)
        {
            if (Chunks.Count == 0)
                return false;
            Rectangle area = Chunks[0].Bounds;
            for (int i = 1; i < Chunks.Count; i++)
                area = Rectangle.Union(area, Chunks[i].Bounds);
            return area.Contains(_point);
        }
    }
}
