// InteractablePhysicsObject: an interactable that moves under physics (falls, can be thrown).
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.components;

namespace DadQuest.src.objects
{
    /// <summary>
    /// Its hit box is the collider from CreateCollider, moved by a physics body that is stopped
    /// by "solid" and pulled by the gravity from SetGravity.
    /// </summary>
    public abstract class InteractablePhysicsObject : InteractableObject
    {
        protected Collider m_collider;
        protected PhysicsBody m_physics;

        public PhysicsBody Physics
        {
            get { return m_physics; }
        }

        public InteractablePhysicsObject(string _name = null, string _tag = null) : base(_name, _tag)
        {
        }

        protected abstract Collider CreateCollider();

        protected virtual Vector2 SetGravity()
        {
            return PhysicsBody.DefaultGravity;
        }

        protected override void CreateHitBox()
        {
            m_collider = CreateCollider();
            m_hitbox = m_collider as HitBox;
            AddComponent(m_collider);

            m_physics = new PhysicsBody(m_collider, "solid");
            m_physics.Gravity = SetGravity();
            AddComponent(m_physics);
        }
    }
}
