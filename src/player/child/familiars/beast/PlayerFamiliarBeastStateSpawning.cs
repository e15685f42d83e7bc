/*
 * The beast familiar's spawning state, which only supplies the Spawning name and adds no
 * behaviour.
 */
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.player.child.familiars.beast
{
    public class PlayerFamiliarBeastStateSpawning : PlayerFamiliarBeastState
    {
        public PlayerFamiliarBeastStateSpawning(PlayerFamiliarBeast _familiar) : base(_familiar, PlayerFamiliarBeastStateName.Spawning)
        {
        }
    }
}
