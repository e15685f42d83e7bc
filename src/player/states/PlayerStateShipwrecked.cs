// Lying washed up on the shore at the start of a cutscene, until the script gets him up.
using Dad;
using Dad.components;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// The dad lies fallen without control; a script moves him on, usually to
    /// ShipwreckedGetUp.
    /// </summary>
    public class PlayerStateShipwrecked : PlayerState
    {
        public PlayerStateShipwrecked(Player _player) : base(_player, PlayerStateName.Shipwrecked) { }

        public override void Enter()
        {
            base.Enter();
            FlipDadSprite();
            m_player.Sprite.PlayAnimation("fallenIdle", true);
        }

        public override void Update()
        {
            base.Update();
            m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
        }
    }
}
