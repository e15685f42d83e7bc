/*
 * Delegate types for an interaction action and a check that returns a bool.
 */
namespace DadQuest.src.player
{
    public delegate void InteractAction();
    public delegate bool InteractCheck();
}
