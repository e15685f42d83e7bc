/*
 * Adds a solid physics body to a collision object, built on the collider from the base
 * constructor, with the gravity supplied by the subclass.
 */
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public abstract class BasicPhysicsObject : CollisionObject
    {
        protected PhysicsBody m_physicsBody;
        protected abstract Vector2 SetGravity();

        public PhysicsBody Physics
        {
            get { return m_physicsBody; }
        }

        public BasicPhysicsObject(string _name = null, string _type = null) : base(_name, _type)
        {
            m_physicsBody = new PhysicsBody(m_collider, "solid");
            // SetGravity runs inside this constructor, before any subclass constructor body, so
            // overrides cannot rely on fields those bodies set.
            m_physicsBody.Gravity = SetGravity();
            AddComponent(m_physicsBody);
        }
    }
}
