/*
 * Four enemy difficulty tiers, valued zero for Green to three for Purple.
 */
#region Using Statements
#endregion

namespace DadQuest.src.enemies
{
    #region Enums

    public enum EnemyDifficulty
    {
        Green,
        Yellow,
        Red,
        Purple
    }

    #endregion
}
