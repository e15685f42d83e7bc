/*
 * Child throw state that summons the beast familiar at the child's position, creating its pool on
 * first use and binding it to the child with Init.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateBeastThrow : PlayerChildStateFamiliarThrow
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateBeastThrow(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.BeastThrow) { }

        public override void SpawnFamiliar()
        {
            if (!PoolManager.CheckIfPoolExists("PlayerFamiliarBeast"))
            {
                // The pool name here must match the one PlayerFamiliarBeast.Despawn returns to.
                PoolManager.CreatePool("PlayerFamiliarBeast");
            }

            PlayerFamiliarBeast _familiar = (PlayerFamiliarBeast)PoolManager.Spawn(typeof(PlayerFamiliarBeast), "PlayerFamiliarBeast", m_child.Position);
            // Init is what starts the despawn timer and enters the Spawning state.
            _familiar.Init(m_child);
        }
    }
}
