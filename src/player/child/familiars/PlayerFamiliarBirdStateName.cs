/*
 * Names the bird familiar states, from Spawning at zero through swooping.
 */
namespace DadQuest.src.player.child.familiars
{
    public enum PlayerFamiliarBirdStateName {  Spawning = 0,  Follow,  AttackCharge,  Attack,  Swoop };
}
