using Dad;




using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public abstract class ObjectBreaker : BasicPhysicsObject
    {
        // Constructors
        public ObjectBreaker(string _name = null, string _type = null) : base(_name, _type) { }

        // Update is called once per frame
        public override void Update()
        {
            // Base physics runs first, so the probe uses this frame's position.
            base.Update();

            // Probes 2 units below the current position, limited to colliders tagged "Breakable",
            // so the object only smashes what sits directly beneath it.
            Collision coll = m_collider.Collide(new Vector2(0, 2), "Breakable"); //check if object hits something just under it
            if (coll != null)
            {
                // The cast yields null when the hit object is not a BreakableObject.
                BreakObject(coll.Collider.GameObject as BreakableObject); //break hit object
            }
        }

        // Methods
        protected virtual void BreakObject(BreakableObject _other)
        {
            if(_other != null) //double-checking
            {
                _other.Destroy();
            }
        }

    }
}
