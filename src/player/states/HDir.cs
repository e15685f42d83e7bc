/*
 * Horizontal direction whose values are signs, so (int)Left * speed is negative.
 */
namespace DadQuest.src.player.states
{
    public enum HDir { Left = -1, Right = 1};
}
