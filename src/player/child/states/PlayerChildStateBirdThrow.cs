/*
 * Child throw state that summons the bird familiar at the child's position, creating the
 * PlayerFamiliarBird pool on first use and binding the bird to the child.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateBirdThrow : PlayerChildStateFamiliarThrow
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateBirdThrow(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.BirdThrow) { }

        public override void SpawnFamiliar()
        {
            if (!PoolManager.CheckIfPoolExists("PlayerFamiliarBird"))
            {
                // The pool is created lazily, only on the first bird throw.
                PoolManager.CreatePool("PlayerFamiliarBird");
            }

            PlayerFamiliarBird _familiar = (PlayerFamiliarBird)PoolManager.Spawn(typeof(PlayerFamiliarBird), "PlayerFamiliarBird", m_child.Position);
            // Init restarts the bird's timer and sends it into the Spawning state.
            _familiar.Init(m_child);
        }
    }
}
