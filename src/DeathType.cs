/*
 * Two kinds of death: Normal, valued zero, and MainMenu, valued one.
 */
#region Using Statements
#endregion

namespace DadQuest.src
{
    #region Enums

    public enum DeathType
    {
        Normal,
        MainMenu
    }

    #endregion
}
