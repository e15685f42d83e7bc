/*
 * Lists four enemy states; Num_States, valued 4, equals their count.
 */
#region Using Statements
#endregion

namespace DadQuest.src.enemies
{
    #region Structs

    public enum EnemyBaseState
    {
        Hit,
        Dead,
        Stun,
        Frozen,
        Num_States
    }

    #endregion
}
