/*
 * Catches a thrown child that flies into either window of a building, holds it hidden during a
 * short shake, then launches it back out of a window. While Idle, Update polls both window
 * hitboxes. A hit by a thrown, true-form child moving inward goes to GrabChild, which hides the
 * child, asks ChildAcceptCheck and enters Accepting or Rejecting. Entering either state calls the
 * matching hook and sets the dump timer, and Update shakes the sprite until the timer fires.
 * DumpChild then places and launches the child, returns to Idle and shows the child again.
 * Subclasses decide acceptance and react through the three virtual methods.
 */
using Dad;
using DadQuest.src.hud;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;

namespace DadQuest.src.building
{
    public class WindowBuilding : Building
    {
        public enum BuildingState
        {
            Idle,
            Rejecting,
            Accepting
        }

        public enum BuildingSide
        {
            Left,
            Right
        }

        protected Dad.components.HitBox m_leftWindowCollider;
        protected Dad.components.HitBox m_rightWindowCollider;
        protected Dad.components.Timer m_dumpTimer;

        protected BuildingState m_state;
        protected BuildingState m_prevState;
        

        /// <summary>
        /// Child currently held inside. GrabChild sets it, the accept and reject hooks read it
        /// through GoToState, and DumpChild clears it once the child is released.
        /// </summary>
        protected PlayerChild m_heldChild;
        protected BuildingSide m_dumpSide;

        public WindowBuilding(Dad.components.Sprite _sprite, Vector2 _spriteOrigin, Rectangle _leftWindow, Rectangle _rightWindow) : base()
        {
            m_sprite = _sprite;
            _sprite.Origin = _spriteOrigin;
            AddComponent(m_sprite);
            m_leftWindowCollider = new Dad.components.HitBox(_leftWindow.X, _leftWindow.Y, _leftWindow.Width, _leftWindow.Height);
            // Moves each window box by minus the sprite origin, so boxes measured from the image's
            // top-left corner line up with a sprite drawn around its origin.
            m_leftWindowCollider.Offset -= m_sprite.Origin;
            AddComponent(m_leftWindowCollider);
            m_rightWindowCollider = new Dad.components.HitBox(_rightWindow.X, _rightWindow.Y, _rightWindow.Width, _rightWindow.Height);
            m_rightWindowCollider.Offset -= m_sprite.Origin;
            AddComponent(m_rightWindowCollider);

            m_state = BuildingState.Idle;
            // Built with 0.5 seconds and DumpChild as its callback. GoToState resets it to 0.5 or
            // 0.3 seconds for each hold.
            m_dumpTimer = new Dad.components.Timer(0.5f, false, DumpChild);
            AddComponent(m_dumpTimer);
        }

        public override void Update()
        {
            base.Update();
            switch (m_state)
            {
                case BuildingState.Idle:
                    m_sprite.Offset = Vector2.Zero;
                    CheckChildCollision();
                    break;

                case BuildingState.Accepting:
                    // Picks -1 or 1 each frame, so an accepting building trembles vertically by
                    // one pixel; a rejecting one shakes sideways by two.
                    m_sprite.Offset = Vector2.UnitY * DadMath.Choose(new int[] { -1, 1 });
                    break;

                case BuildingState.Rejecting:
                    m_sprite.Offset = Vector2.UnitX * DadMath.Choose(new int[] { -2, 2 });
                    break;
            }
        }

        public void CheckChildCollision()
        {
            if(m_leftWindowCollider != null)
            {
                Dad.Collision collision = m_leftWindowCollider.Collide("playerChild");
                if(collision != null)
                {
                    PlayerChild playerChild = (PlayerChild)collision.Collider.GameObject;
                    // The left window only takes a child moving right and the right window only
                    // one moving left. DumpChild launches out of the left window at X -120 and out
                    // of the right at +120, so a freshly dumped child fails this direction test
                    // and is not grabbed again at once.
                    if (playerChild.StateMachine.CurrentState is PlayerChildStateThrown && playerChild.TrueForm
                        && playerChild.Physics.Velocity.X > 0)
                    {
                        GrabChild(playerChild, BuildingSide.Left, ChildAcceptCheck(playerChild));
                    }
                }
            }
            if (m_rightWindowCollider != null)
            {
                Dad.Collision collision = m_rightWindowCollider.Collide("playerChild");
                if (collision != null)
                {
                    PlayerChild playerChild = (PlayerChild)collision.Collider.GameObject;
                    if (playerChild.StateMachine.CurrentState is PlayerChildStateThrown && playerChild.TrueForm
                        && playerChild.Physics.Velocity.X < 0)
                    {
                        GrabChild(playerChild, BuildingSide.Right, ChildAcceptCheck(playerChild));
                    }
                }
            }
        }

        /// <summary>
        /// The Accepting and Rejecting hooks receive m_heldChild, so it must be set before this
        /// call, as GrabChild does. Idle only updates the fields.
        /// </summary>
        public void GoToState(BuildingState _state)
        {
            m_prevState = _state;
            ExitState(m_state);
            m_state = _state;
            switch (m_state)
            {
                case BuildingState.Rejecting:
                    RejectChild(m_heldChild);
                    m_dumpTimer.ResetTime(0.3f);
                    break;

                case BuildingState.Accepting:
                    AcceptChild(m_heldChild);
                    m_dumpTimer.ResetTime(0.5f);
                    break;
            }
        }
        public void ExitState(BuildingState _state)
        {
            
        }

        public void DumpChild()
        {
            if (m_heldChild == null) return;
            switch (m_dumpSide)
            {
                case BuildingSide.Left:
                    m_heldChild.Position = m_leftWindowCollider.WorldPosCenter;
                    // Launches up and away from the building, at 120 units per axis.
                    m_heldChild.Physics.Velocity = new Vector2(-120, -120);
                    break;

                case BuildingSide.Right:
                    m_heldChild.Position = m_rightWindowCollider.WorldPosCenter;
                    m_heldChild.Physics.Velocity = new Vector2(120, -120);
                    break;
            }
            // Idle is entered before the child is reactivated. m_heldChild is cleared last because
            // every line above still uses it.
            GoToState(BuildingState.Idle);

            m_heldChild.Active = m_heldChild.Visible = true;
            m_heldChild = null;
        }

        public void GrabChild(PlayerChild _child, BuildingSide _enterSide, bool _accept)
        {
            m_heldChild = _child;
            _child.StateMachine.GotoState(PlayerChildStateName.Idle);
            _child.Visible = _child.Active = false;
            if(_accept)
            {
                // Accepted children pass through and leave by the opposite window; rejected ones
                // bounce back out of the window they entered. For example, a child accepted
                // through Left exits Right.
                m_dumpSide = _enterSide == BuildingSide.Left ? BuildingSide.Right : BuildingSide.Left;
            }
            else
            {
                m_dumpSide = _enterSide;
            }
            GoToState(_accept ? BuildingState.Accepting : BuildingState.Rejecting);
        }

        /// <summary>
        /// By default every child is rejected; subclasses override this to let some through.
        /// </summary>
        public virtual bool ChildAcceptCheck(PlayerChild _child)
        {
            return false;
        }

        public virtual void AcceptChild(PlayerChild _child)
        {

        }
        public virtual void RejectChild(PlayerChild _child)
        {

        }
    }
}
