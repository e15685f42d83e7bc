/*
 * Names the toad familiar states, with Spawning at zero.
 */
namespace DadQuest.src.player.child.familiars
{
    public enum PlayerFamiliarToadStateName { Spawning = 0, Idle};
}
