/*
 * Names the toad shield states: deploying, then idle.
 */
namespace DadQuest.src.player.child.familiars.toad
{
    public enum ToadShieldState { Deploying, Idle };
}
