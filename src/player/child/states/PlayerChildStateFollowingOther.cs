/*
 * State in which the child cannot be picked up and has no physics: Enter disables pickup, clears
 * the sprite's rotation and turns physics off, and Exit turns pickup and physics back on.
 */
#region using

using Dad.components;

#endregion //  using

namespace DadQuest.src.player.child.states
{
    public class PlayerChildStateFollowingOther : PlayerChildState
    {
        public PlayerChildStateFollowingOther(PlayerChild _playerChild)
            : base(_playerChild, PlayerChildStateName.FollowingOther)
        {
        }

        public override void Enter()
        {
            base.Enter();
            
            // Remove pickup
            m_child.DisablePickup();

            // Remove rotation
            m_child.Sprite.Rotation = 0;

            m_child.Physics.Active = false;
        }

        public override void Exit()
        {
            base.Exit();

            // Add pickup collider
            m_child.EnablePickup();

            m_child.Physics.Active = true;
        }
    }
}
