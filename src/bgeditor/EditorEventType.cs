/*
 * Holds a single editor event kind, NullEvent, explicitly valued 63.
 */
#region Using Statements
#endregion

namespace DadQuest.src.bgeditor
{
    public enum EditorEventType
    {
        NullEvent = 63
    }
}
