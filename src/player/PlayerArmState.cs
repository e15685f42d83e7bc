/*
 * Names the player's arm poses, idle and charging for each gender.
 */
namespace DadQuest.src.player
{
    public enum PlayerArmState { Male_Idle, Male_Charging, Female_Idle, Female_Charging };
}
