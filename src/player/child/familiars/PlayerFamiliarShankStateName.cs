/*
 * Names the shank familiar states, with Spawning at zero.
 */
namespace DadQuest.src.player.child.familiars
{
    public enum PlayerFamiliarShankStateName { Spawning = 0,  Following};
}
