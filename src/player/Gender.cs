/*
 * Names the two player genders, with Male as 0 and Female as 1.
 */
namespace DadQuest.src.player
{
    public enum Gender { Male, Female };
}
