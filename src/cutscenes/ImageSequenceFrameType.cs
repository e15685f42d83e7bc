/*
 * Names eight frame kinds for an image sequence, including fades, pans and shakes.
 */
namespace DadQuest.src.cutscenes
{
    public enum ImageSequenceFrameType
    {
        Create,
        FadeIn,
        FadeOut,
        FadeInOut,
        Pan,
        Shake,
        Wait,
        Transition
    }
}
