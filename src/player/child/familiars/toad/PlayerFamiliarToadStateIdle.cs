/*
 * The toad familiar's idle state. Its Update only runs the base update and adds nothing of its
 * own.
 */
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.toad
{
    public class PlayerFamiliarToadStateIdle : PlayerFamiliarToadState
    {
        public PlayerFamiliarToadStateIdle(PlayerFamiliarToad _familiar) : base(_familiar, PlayerFamiliarToadStateName.Idle)
        {
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
