/*
 * Two mirror-image wall-lean states on the shared PlayerStateLean base. Each supplies its push
 * direction through m_pushDir and turns the sprite toward the wall on entry. Each returns to Idle
 * as soon as the direction toward the wall is released or wall contact ends. Left uses the flipped
 * sprite and Right the unflipped one, the same convention the dash and sprint states read as
 * facing.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.player.states
{
    public class PlayerStateLeanLeft : PlayerStateLean
    {
        /// <summary>
        /// The base class reads this override to know which way the player pushes.
        /// </summary>
        protected override HDir m_pushDir{
           get{ return HDir.Left; }
            
        }
        public PlayerStateLeanLeft(Player _player) : base(_player,PlayerStateName.LeanLeft){ }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.Flippage = SpriteEffects.FlipHorizontally;
            
            
        }

        public override void Update()
        {
            base.Update();
            
            
        }
        public override State CheckStateChange()
        {
            

            // Either releasing Left or leaving the left wall ends the lean; both must hold to
            // stay.
            if (!m_player.PlayerInput.LeftHeld || !m_player.OnLeftWall )
            {
                
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
    public class PlayerStateLeanRight : PlayerStateLean
    {
        
        protected override HDir m_pushDir
        {
            get { return HDir.Right; }

        }
        public PlayerStateLeanRight(Player _player) : base(_player, PlayerStateName.LeanRight) { }

        public override void Enter()
        {
            base.Enter();

            m_player.Sprite.Flippage = SpriteEffects.None;
           

        }
        public override State CheckStateChange()
        {
            // Same rule as the left lean, with the right input and the right wall.
            if (!m_player.PlayerInput.RightHeld || !m_player.OnRightWall )
            {
                return m_player.GetState(PlayerStateName.Idle);
            }
            return base.CheckStateChange();
        }
    }
}
