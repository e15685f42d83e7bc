/*
 * Declares void delegate signatures for mouse clicks, hovers and position changes; the drag-box
 * and button handlers also receive the sender and a hover flag.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace DadQuest.src.components
{
    public delegate void MouseClickHandler();

    public delegate void MouseHoverHandler();

    public delegate void PositionChangedHandler(Vector2 _posOld, Vector2 _posNew);

    public delegate void DragBoxHoverHandler(MouseDragBox handler, bool hover);

    public delegate void ButtonHoverHandler(MouseClickListener handler, bool hover);
}
