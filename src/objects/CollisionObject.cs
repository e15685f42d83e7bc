/*
 * Gives a sprite object a collider, which the subclass's CreateCollider makes during construction
 * and which is then registered as a component.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public abstract class CollisionObject : SpriteObject
    {
        protected Collider m_collider;

        protected abstract Collider CreateCollider();

        public HitBox HitBox
        {
            get
            {
                // Returns null when the collider is not a HitBox, because this uses an as cast.
                return (m_collider as HitBox);
            }
            set
            {
                m_collider = value;
            }
        }

        public CollisionObject(string _name = null, string _type = null) : base(_name, _type)
        {
            m_collider = CreateCollider();
            AddComponent(m_collider);
        }
    }


}
