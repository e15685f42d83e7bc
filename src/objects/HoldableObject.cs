/*
 * Makes an object that an ObjectHolder can pick up and drop, with a hitbox, sprite, physics body
 * and pickup timer attached as components. Picking it up stops its physics and blocks further
 * pickups. Releasing it turns physics back on and restarts the timer. When the timer ends,
 * PickUpTimerEnded allows pickup again, and CanPickUp exposes that flag to holders.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;

namespace DadQuest.src.objects
{
    public class HoldableObject : DQGameObject
    {
        protected PhysicsBody m_physicsBody;

        protected Sprite m_sprite;
        public Sprite Sprite { get { return m_sprite; } }

        public PhysicsBody Physics { get { return m_physicsBody; } }

        protected HitBox m_hitBox;
        public HitBox HitBox { get { return m_hitBox; } }

        private Timer m_pickupTimer;

        /// <summary>
        /// Released and ResetPickupTime copy this value into the timer each time they run, so a
        /// subclass that changes it after construction still gets its own delay from the first
        /// release.
        /// </summary>
        protected float m_pickupDelay = 0.5f;

        private bool m_canPickup = true;
        public bool CanPickUp { get { return m_canPickup; } }

        protected bool m_held;

        private ObjectHolder m_holder;

        public HoldableObject(Sprite _sprite, HitBox _hitBox, string _solidLayer)
            : base(null, "holdable")
        {
            m_hitBox = _hitBox;
            m_sprite = _sprite;

            // The physics body uses the same hitbox to collide against the given solid layer.
            m_physicsBody = new PhysicsBody(m_hitBox, _solidLayer);

            m_pickupTimer = new Timer(m_pickupDelay, false, PickUpTimerEnded, false);

            AddComponent(m_hitBox);
            AddComponent(m_sprite);
            AddComponent(m_physicsBody);
            AddComponent(m_pickupTimer);
        }

        private void PickUpTimerEnded()
        {
            m_canPickup = true;
        }

        public virtual void PickedUp(ObjectHolder _holder)
        {
            m_holder = _holder;
            m_held = true;
            m_canPickup = false;
            // Velocity is cleared before the body is switched off, so no motion from before the
            // pickup is left stored in it.
            m_physicsBody.ZeroVelocity();
            m_physicsBody.Active = false;
        }

        public virtual void Released(ObjectHolder _holder)
        {
            m_held = false;
            // Pickup stays blocked until the restarted timer ends and PickUpTimerEnded sets the
            // flag back.
            m_canPickup = false;
            m_pickupTimer.MaxTime = m_pickupDelay;
            m_pickupTimer.ResetTime();
            m_physicsBody.Active = true;
        }

        public void ResetPickupTime()
        {
            m_pickupTimer.MaxTime = m_pickupDelay;
            m_pickupTimer.ResetTime();
        }

        /// <summary>
        /// Unlike the overload above, this one does not set MaxTime from m_pickupDelay.
        /// </summary>
        public void ResetPickupTime(float _duration)
        {
            m_pickupTimer.ResetTime(_duration);
        }

        public void DisablePickup()
        {
            m_canPickup = false;
            m_pickupTimer.ResetTime(0f);
        }

        public void EnablePickup()
        {
            // The flag is set directly, and the timer is left as it is.
            m_canPickup = true;
        }
    }
}
