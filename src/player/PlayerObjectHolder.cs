/*
 * Specialises ObjectHolder for the player. It picks up objects on the "playerChild" layer with the
 * player's hit box and places them at a hold position taken from the current arm state and arm
 * frame, mirrored when the player sprite is flipped. Picking up and releasing a PlayerChild moves
 * the child into its Held or Idle state. ThrowObject sets a flag around the release so the
 * released child is not sent to Idle, then launches the object along the look direction.
 */
using DadQuest.src.components;
using DadQuest.src.objects;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Dad.input;
using DadQuest.src.player.child.states;

namespace DadQuest.src.player
{
	public class PlayerObjectHolder : ObjectHolder
	{
		private Player m_player;
        /// <summary>
        /// True only for the duration of ThrowObject, so ObjectReleased can tell a throw from a
        /// plain drop.
        /// </summary>
        private bool m_throw;

		public PlayerObjectHolder(Player _player) : base(_player.HitBox, "playerChild")
        {
            m_player = _player;
		}

        public override void Update()
        {
            // The base Update positions the held object with the hold position set on the previous
            // frame. The new one, set next, takes effect one frame later.
            base.Update();
            HoldPosition currentPos = DadStats.Dad.GetHoldPosition(m_player.ArmState, (int)m_player.ArmSprite.Frame);
            SetHoldPosition(currentPos);
        }

		protected override void PickUp(HoldableObject _holdableObject)
        {
            // No pickups while dead or during the item-pickup state.
            if (m_player.CurrentState.Name != PlayerStateName.Dead && m_player.CurrentState.Name != PlayerStateName.ItemPickup)
            {
                base.PickUp(_holdableObject);
            }
        }

        protected override void PositionHeldObject(HoldableObject _object, HoldPosition _holdPos)
        {
            // On a flipped sprite, the X offset and the rotation are mirrored. For example, offset
            // (10, -4) at 30 degrees becomes (-10, -4) at -30 degrees.
            int flip = m_player.Sprite.Flippage == Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally ? -1 : 1;
            _object.Position = GameObject.Position + new Vector2(_holdPos.Offset.X * flip,_holdPos.Offset.Y);
            _object.Sprite.Rotation = MathHelper.ToRadians(_holdPos.Rotation * flip);
            _object.Sprite.Flippage = m_player.Sprite.Flippage;
        }

        protected override void PositionHeldObject(HoldableObject _object)
        {
            base.PositionHeldObject(_object);
            _object.Sprite.Flippage = m_player.Sprite.Flippage;
        }

        public override void PickedUpObject(HoldableObject _object)
        {
            base.PickedUpObject(_object);
            if(_object is PlayerChild)
            {
                // The child's velocity is zeroed so motion from before the grab does not carry
                // into the held state.
                _object.Physics.ZeroVelocity();
                ((PlayerChild)_object).GoToState(PlayerChildStateName.Held);
            }
        }

        public override void ObjectReleased(HoldableObject _object)
        {
            base.ObjectReleased(_object);
            if (_object is PlayerChild)
            {
                PlayerChild child = ((PlayerChild)_object);
                child.ResetSprite();
                // During a throw the child is left for Throw to handle rather than sent to Idle.
                if(!m_throw)
                {
                    child.GoToState(PlayerChildStateName.Idle);
                }
            }
        }

        protected override bool CanPickUp(HoldableObject holdableObject)
        {
            if(holdableObject is PlayerChild)
            {
                PlayerChild child = (PlayerChild)holdableObject;
                // A child held by something else cannot be taken.
                if(child.CurrentState is PlayerChildStateHeldOther)
                {
                    return false;
                }
            }
            return base.CanPickUp(holdableObject);
        }

        public void ThrowObject()
        {
            m_throw = true;
            HoldableObject heldObject = ReleaseHeld();
            if (heldObject == null)
            {
                // Nothing held: the flag is cleared before the early return.
                m_throw = false;
                return;
            }

            if (heldObject is PlayerChild)
            {
                // The child appears 16 units out along the look direction, and its own Throw takes
                // over from there.
                heldObject.Position = m_player.Position + m_player.PlayerInput.LookDirection * 16f;
                ((PlayerChild)heldObject).Throw();
            }
            else
            {
				// Because LookDirection is kept at unit length, this launches other objects at
				// speed 800 in the aimed direction.
				heldObject.Physics.Velocity = m_player.PlayerInput.LookDirection * 800f;
			}
            m_throw = false;
        }
    }
}
