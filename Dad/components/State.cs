// One state of a StateMachine, with the hooks its subclasses override.
namespace Dad.components
{
    /// <summary>
    /// A state of a StateMachine: entered and exited when the machine changes to and from it,
    /// updated each frame while current, and asked afterwards which state should follow.
    /// </summary>
    public class State
    {
        /// <summary>Ids of the states every enemy shares.</summary>
        public enum Name
        {
            Hit,
            Dead,
            Stun,
            Default,
        }

        public virtual void Enter()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void Update()
        {
        }

        /// <summary>The state to change to after this frame's update, or null to stay.</summary>
        public virtual State CheckStateChange()
        {
            return null;
        }
    }
}
