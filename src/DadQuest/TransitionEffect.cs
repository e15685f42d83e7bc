/*
 * Two transition effects: fading to black, zero, or to white, one.
 */
namespace DadQuest
{
    public enum TransitionEffect
    {
        FadeToBlack,
        FadeToWhite
    }
}
