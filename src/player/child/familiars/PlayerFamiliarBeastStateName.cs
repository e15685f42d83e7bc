/*
 * Names the beast familiar states, with Spawning at zero.
 */
namespace DadQuest.src.player.child.familiars
{
    public enum PlayerFamiliarBeastStateName { Spawning = 0, Idle};
}
