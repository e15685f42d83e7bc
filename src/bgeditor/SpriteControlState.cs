/*
 * Names three sprite control modes: moving, rotating and scaling, valued zero to two.
 */
#region Using Statements
#endregion

namespace DadQuest.src.bgeditor
{
    public enum SpriteControlState
    {
        Moving,
        Rotating,
        Scaling
    }
}
