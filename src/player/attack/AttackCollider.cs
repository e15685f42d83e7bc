/*
 * Pooled game object that stands for one live attack hitbox: Init swaps in the given collider,
 * links it to the attack and restarts the despawn timer, and every Update then fires an
 * AttackEvent for that attack until the timer returns the object to the "AttackCollider" pool.
 * Until Init runs, the fired event carries a null attack.
 */
using Dad;
using Dad.components;
using DadQuest.src.events;

namespace DadQuest.src.player.attack
{
    public class AttackCollider : GameObject {

        protected Collider m_collider;
        protected AttackInstance m_attack;
        protected EventType m_eventType = EventType.PlayerAttackEvent;

        protected Timer m_destroyTimer;

        public Collider Collider {
            get => m_collider;
        }

        public AttackCollider() {
            m_destroyTimer = new Timer(0, false, new TimeOutEvent(Destroy));
            AddComponent(m_destroyTimer);
        }

        private void Destroy() {
            PoolManager.Despawn("AttackCollider", this);
        }

        public override void Update() {
            base.Update();

            EventManager.FireEvent(new AttackEvent(m_eventType, m_attack));
        }

        public void Init(EventType _type, AttackInstance _attack, Collider _collider, float _duration) {
            m_eventType = _type;
            // A pooled object may still hold the collider from its last use, so the old one is
            // removed to leave only the new collider attached.
            Component col = GetComponent(typeof(Collider));
            if (col != null) RemoveComponent(col);
            AddComponent(_collider);

            m_collider = _collider;
            // The attack is pointed back at its collider so listeners of the AttackEvent can reach
            // the hitbox.
            _attack.Collider = m_collider;
            m_attack = _attack;
            m_destroyTimer.ResetTime(_duration);
        }
    }
}
