/*
 * Brief wind-up state for the bounce roller. It faces the sprite by the player's position and
 * plays "startRoll". Once that animation ends, it hands over to the Roll state.
 */
namespace DadQuest.src.enemies.enemies.bounceroller.states {
    public class EnemyBounceRollerStateStartRoll : EnemyBounceRollerState {
        private bool m_animComplete;

        public EnemyBounceRollerStateStartRoll( EnemyBounceRoller _roller ) : base( _roller, EnemyBounceRollerStateName.StartRoll ) { }

        public override void Enter() {
            base.Enter();
            // Cleared on every Enter because the same state object is reused, and a leftover true
            // would skip the wind-up.
            m_animComplete = false;

            // play startRoll animation
            m_roller.Sprite.PlayAnimation( "startRoll" );

            // set sprite facing direction
            if( m_roller.Player != null ) {
                // This vector points from the player to the roller. A player to the right gives
                // negative X and keeps the sprite unflipped. Equal X gives Sign 0 and falls to
                // FlipHorizontally.
                Microsoft.Xna.Framework.Vector2 vecToPlayer = m_roller.Position - m_roller.Player.Position;
                m_roller.Sprite.Flippage = System.Math.Sign( vecToPlayer.X ) < 0 ?
                    Microsoft.Xna.Framework.Graphics.SpriteEffects.None :
                    Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            }
        }
        
        public override void AnimationEnd( string _anim ) {
            base.AnimationEnd( _anim );

            switch( _anim ) {
                case "startRoll":
                    m_animComplete = true;
                    break;
            }
        }

        /// <summary>
        /// The roller moves to Roll only after AnimationEnd has reported "startRoll". Until then,
        /// the decision is left to the base state.
        /// </summary>
        public override Dad.components.State CheckStateChange() {
            if( m_animComplete )
                return m_roller.GetState( EnemyBounceRollerStateName.Roll );

            return base.CheckStateChange();
        }
    }
}
