// Holding up a newly received item; at the end of the pose the item's announcement opens.
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.inventory;

namespace DadQuest.src.player.states
{
    /// <summary>
    /// Plays the pickup pose for PickupItem, then asks the HUD to announce it. The player stays
    /// here until the announcement closes and resets his state; leaving runs Callback once.
    /// </summary>
    public class PlayerStateItemPickup : PlayerState
    {
        public ItemData PickupItem;

        /// <summary>
        /// Run once when the player leaves this state, after the announcement is gone.
        /// </summary>
        public ItemEvent.VoidDelegate Callback;

        public PlayerStateItemPickup(Player _player) : base(_player, PlayerStateName.ItemPickup) { }

        public override void Enter()
        {
            base.Enter();
            m_player.Sprite.PlayAnimation("itemPickup", true);
        }

        public override void Exit()
        {
            base.Exit();
            ItemEvent.VoidDelegate callback = Callback;
            Callback = null;
            PickupItem = null;
            callback?.Invoke();
        }

        public override void Update()
        {
            base.Update();

            if (m_player.OnGround)
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.GroundFriction);
            else
                m_player.Physics.ApplyFriction(Axis2D.X, m_player.Stats.AirFriction);
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "itemPickup")
            {
                EventManager.FireEvent(new ItemEvent(EventType.OpenItemPickUpMenu, PickupItem));
            }
        }
    }
}
