using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// A part of a game object: updated with it while both are active, drawn with it while
    /// visible, and able to listen to events.
    /// </summary>
    public class Component : IEventHandler
    {

        public GameObject GameObject { get; internal set; }
        public virtual bool Active { get; set; } = true;

        /// <summary>Called when the component's object is in a scene, or joins one.</summary>
        public virtual void Start()
        {
        }

        /// <summary>
        /// Called when the component is taken off its object, or its object leaves its scene; in
        /// the latter case the component stays on the object, and Start is called again if the
        /// object joins a scene again.
        /// </summary>
        public virtual void Removed()
        {
        }

        public virtual void Update()
        {
        }

        /// <summary>Called after every object of the scene has updated.</summary>
        public virtual void LateUpdate()
        {
        }

        public virtual void Render(SpriteBatch _spriteBatch)
        {
        }

        public virtual void DebugRender(SpriteBatch _spriteBatch)
        {
        }

        public void SubscribeToEvent(int _eventId)
        {
            EventManager.Subscribe(_eventId, this);
        }

        public void UnsubscribeFromEvent(int _eventId)
        {
            EventManager.Unsubscribe(_eventId, this);
        }

        void IEventHandler.HandleEvent(Event _event)
        {
            HandleEventPrivate(_event);
        }

        bool IEventHandler.Listening
        {
            get
            {
                Scene scene = GameObject?.Scene;
                return scene == null || scene == SceneManager.CurrentScene;
            }
        }

        protected virtual void HandleEventPrivate(Event _event)
        {
        }
    }
}
