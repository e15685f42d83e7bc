/*
 * The beast familiar's idle state, which only tags itself with the Idle name and adds no behaviour
 * of its own.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.player.attack;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.beast
{
    public class PlayerFamiliarBeastStateIdle : PlayerFamiliarBeastState
    {
        public PlayerFamiliarBeastStateIdle(PlayerFamiliarBeast _familiar) : base(_familiar, PlayerFamiliarBeastStateName.Idle)
        {
        }
    }
}
