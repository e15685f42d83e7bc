/*
 * Five message styles, from Info at zero to Invisible at four.
 */
#region Using Statements
#endregion

namespace DadQuest
{
    #region Enums

    public enum MessageStyle
    {
        Info,
        Dialogue,
        Passive,
        BottomLeftSpeak,
        Invisible
    }

    #endregion
}
