/*
 * Names the side a conversation portrait sits on and the effects it can play.
 */
namespace DadQuest.src.events
{
    public enum PortraitSide
    {
        Left,
        Right,
    }

    public enum PortraitEffect
    {
        Shake,
    }
}
