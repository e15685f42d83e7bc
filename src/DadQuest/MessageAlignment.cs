/*
 * Eight screen placements for a message; values run from zero to seven in the order listed.
 */
#region Using Statements
#endregion

namespace DadQuest
{
    #region Enums

    public enum MessageAlignment
    {
        TopLeft,
        BottomLeft,
        TopRight,
        BottomRight,
        Center,
        TopCenter,
        BottomCenter,
        CenterLeft
    }

    #endregion
}
