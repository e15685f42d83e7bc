/*
 * Child throw state that summons the shank familiar at the child's position, creating its pool on
 * first use and binding it to the child with Init.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateShankThrow : PlayerChildStateFamiliarThrow
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateShankThrow(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.ShankThrow) { }

        public override void SpawnFamiliar()
        {
            if (!PoolManager.CheckIfPoolExists("PlayerFamiliarShank"))
            {
                // Uses the same pool name that PlayerFamiliarShankChild.Despawn returns to.
                PoolManager.CreatePool("PlayerFamiliarShank");
            }

            PlayerFamiliarShankChild _shank = (PlayerFamiliarShankChild)PoolManager.Spawn(typeof(PlayerFamiliarShankChild), "PlayerFamiliarShank", m_child.Position);
            // Init starts the despawn timer and the Spawning state.
            _shank.Init(m_child);
        }
    }
}
