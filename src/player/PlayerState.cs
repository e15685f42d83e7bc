/*
 * Base class for player states. It keeps the player, the state's name and the player's state
 * machine; the machine is read in the constructor, so it must exist before states are built.
 * AnimationEnd and CatchInputCleared do nothing here.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.objects;
using DadQuest.src.player.attack;
using DadQuest.src.player.child;
using DadQuest.src.player.states;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player
{
    public class PlayerState : State
    {
        protected Player m_player;
        protected PlayerStateName m_name;
        protected PlayerStateMachine m_stateMachine;

        public PlayerStateName Name => m_name;

        public PlayerState(Player _player, PlayerStateName _name)
        {
            m_player = _player;
            m_name = _name;
            m_stateMachine = _player.StateMachine;
        }

        public virtual void AnimationEnd(string _anim)
        {

        }

        public void FlipDadSprite()
        {
            // Faces the sprite left when the look direction points left, and right otherwise,
            // including when X is zero.
            m_player.Sprite.Flippage = (m_player.PlayerInput.LookDirection.X < 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public virtual void CatchInputCleared()
        {

        }
    }
}
