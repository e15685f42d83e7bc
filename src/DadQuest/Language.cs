/*
 * Lists five selectable languages, valued zero for English to four for Spanish.
 */
namespace DadQuest
{
    public enum Language
    {
        English,
        French,
        Italian,
        German,
        Spanish
    }
}
