/*
 * Lets a component pick up one holdable object and carry it, dropping it again on request. Each
 * Update works in one of two modes. With nothing held, it probes its hit box against the pickup
 * collision layer, and PickUp runs once both the object and this holder agree. With an object
 * held, it moves that object to the owner's position plus the current hold offset. PickUp,
 * ReleaseHeld and the virtual hooks keep the held-object field and the object's own
 * PickedUp/Released callbacks in step, so subclasses can add rules and reactions.
 */
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.objects;

namespace DadQuest.src.components
{
	public class ObjectHolder : DQComponent
	{
		protected HitBox m_hitBox;

		private HoldPosition m_holdPosition;
		protected HoldableObject m_heldObject;

		protected string m_pickUpCollisionLayer;

        public HoldableObject HeldObject { get { return m_heldObject; } }
		public bool CanHold = true;

		public ObjectHolder(HitBox _hitBox, string _pickUpCollisionLayer): base()
		{
			m_hitBox = _hitBox;
			m_pickUpCollisionLayer = _pickUpCollisionLayer;
		}

		public HoldableObject ReleaseHeld()
		{
			// The object is told of its release first, then the field is cleared, and only then
			// does ObjectReleased run. Overrides of the hook therefore already see nothing held.
			// Returns null when nothing was held.
			HoldableObject ret = null;
			if (m_heldObject != null)
			{
				m_heldObject.Released(this);
				ret = m_heldObject;
				m_heldObject = null;
                ObjectReleased(ret);
			}
			return ret;
		}

		public virtual void ObjectReleased(HoldableObject _object) { }

		public HoldableObject ReleaseHeld(Vector2 _velocity)
        {
            // The base release runs before the velocity is set, so the Released callback cannot
            // undo it.
            HoldableObject ret = ReleaseHeld();
            if (ret != null)
            {
                ret.Physics.SetVelocity(_velocity);
            }
            return ret;
        }

        public HoldableObject ReleaseHeld(Vector2 _offset, Vector2 _velocity)
        {
            HoldableObject ret = ReleaseHeld();
            if (ret != null)
            {
                // The drop point is relative to the holder's position, not the object's old
                // position.
                ret.Position = GameObject.Position + _offset;
                ret.Physics.SetVelocity(_velocity);
            }
            return ret;
        }

        public override void Update()
		{
			base.Update();
			// The pickup probe runs only while the hands are empty, so a second object is never
			// grabbed over the first.
			if (m_heldObject == null)
			{
				CheckPickupCollisions();
			}
			else
			{
				if(m_holdPosition != null)
                {
					PositionHeldObject(m_heldObject, m_holdPosition);
				} else
                {
					PositionHeldObject(m_heldObject);
				}
			}
		}

        public void CheckPickupCollisions()
		{
			// Only the single collision that Collide returns is considered, so one overlap is
			// tested per frame.
			Collision pickupCollision = m_hitBox.Collide(m_pickUpCollisionLayer);
			if (pickupCollision != null && pickupCollision.Collider.GameObject is HoldableObject)
			{
				HoldableObject holdableObject = (HoldableObject)(pickupCollision.Collider.GameObject);
				if (holdableObject.CanPickUp && CanPickUp(holdableObject))
				{
					PickUp(holdableObject);
				}
			}
		}

		virtual protected bool CanPickUp(HoldableObject holdableObject)
        {
			return true;
        }

		virtual protected void PickUp(HoldableObject _holdableObject)
		{
			// The field is set before the callbacks, so PickedUp and PickedUpObject already see
			// this holder as holding the object.
			m_heldObject = _holdableObject;
			_holdableObject.PickedUp(this);
            PickedUpObject(_holdableObject);
		}

        virtual public void PickedUpObject(HoldableObject _object)
        {

        }

		virtual protected void PositionHeldObject(HoldableObject _object, HoldPosition _holdPos)
		{
			_object.Position = GameObject.Position + _holdPos.Offset;
			// Hold rotations are given in degrees and turned into radians for the sprite.
			_object.Sprite.Rotation = MathHelper.ToRadians(_holdPos.Rotation);
		}

		virtual protected void PositionHeldObject(HoldableObject _object)
		{
			_object.Position = GameObject.Position;
			// Without a hold position, the object sits on the holder's origin with its rotation
			// cleared.
			_object.Sprite.Rotation = 0;
		}

		public void SetHoldPosition(HoldPosition _holdPos)
        {
			m_holdPosition = _holdPos;
        }
	}
}
