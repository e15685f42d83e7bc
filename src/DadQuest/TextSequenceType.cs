/*
 * Two enums whose extra names are aliases: Overhead and First equal Regular, and Normal and
 * Default equal Active.
 */
namespace DadQuest
{
    public enum TextSequenceType
    {
        Regular,
        Fullscreen,
        Overhead = Regular,
        First = Regular
    }
    public enum TextSequencePriorityType
    {
        Active,
        Passive,
        Normal = Active,
        Default = Active
    }
}
