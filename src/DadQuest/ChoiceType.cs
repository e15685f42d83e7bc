/*
 * Names two kinds of choice: Text, valued zero, and Item, valued one.
 */
#region Using Statements
#endregion

namespace DadQuest
{
    public enum ChoiceType
    {
        Text,
        Item
    }
}
