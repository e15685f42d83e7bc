/*
 * Child throw state that summons the toad familiar at the child's position, creating the
 * PlayerFamiliarToad pool on first use and binding the toad to the child.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars;

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateToadThrow : PlayerChildStateFamiliarThrow
    {
        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerChildStateToadThrow(PlayerChild _playerChild) : base(_playerChild, PlayerChildStateName.ToadThrow) { }

        public override void SpawnFamiliar()
        {
            if (!PoolManager.CheckIfPoolExists("PlayerFamiliarToad"))
            {
                // The pool name must match the one PlayerFamiliarToad.Despawn uses.
                PoolManager.CreatePool("PlayerFamiliarToad");
            }

            PlayerFamiliarToad _toad = (PlayerFamiliarToad)PoolManager.Spawn(typeof(PlayerFamiliarToad), "PlayerFamiliarToad", m_child.Position);
            // Init starts the toad's timer and its Spawning state.
            _toad.Init(m_child);
        }
    }
}
