/*
 * Names the four phases of a menu, with its opening and closing transitions.
 */
namespace DadQuest.src.hud
{
    public enum MenuState
    {
        Closed,
        Open,
        Closing,
        Opening
    };
}
