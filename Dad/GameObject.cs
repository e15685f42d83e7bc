/*
 * Holds a scene object's position, flags and ordered component list, together with its own
 * coroutine runner and the event ids it has subscribed to. AddedToScene sets Scene and Joined,
 * runs Added, then starts every component; after that, AddComponent starts new components at once,
 * while components added earlier wait for the join. Update, LateUpdate and Render hand each frame
 * to the components in list order. RemovedFromScene ends the object and its components and stops
 * its coroutines before clearing Joined and Scene. Events reach the object only while it has no
 * scene or its scene is the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    public interface IGameObject
    {
        void SetActive(bool _active, bool _components = false);
    }

    /// <summary>
    /// A thing in a scene: a position, a render layer and a list of components that are updated
    /// and drawn with it. Lower render layers are drawn in front of higher ones.
    /// </summary>
    public class GameObject : IGameObject, IEventHandler
    {
        protected Vector2 m_position;
        private readonly List<Component> m_components = new List<Component>();
        /// <summary>
        /// Each object has its own runner. It advances only when UpdateCoroutines is called and is
        /// emptied when the object leaves its scene.
        /// </summary>
        private readonly CoroutineRunner m_coroutines = new CoroutineRunner();
        /// <summary>
        /// Mirrors the ids registered with EventManager, so UnsubscribeFromAllEvents knows what to
        /// take back.
        /// </summary>
        private readonly List<int> m_subscriptions = new List<int>();
        private string m_collisionTag;

        public string Name { get; set; }
        public string Tag { get; set; }
        /// <summary>The layer colliders on this object use when they set none; the Tag unless set.</summary>
        public string CollisionTag
        {
            // Setting CollisionTag to null brings back the fallback. With Tag "Enemy" and nothing
            // set, this gives "Enemy".
            get { return m_collisionTag ?? Tag; }
            set { m_collisionTag = value; }
        }
        public Scene Scene { get; internal set; }
        /// <summary>True from when the object has joined its scene until it leaves.</summary>
        internal bool Joined { get; private set; }
        public int RenderLayer { get; set; }
        public RenderSetting RenderSetting { get; set; } = new RenderSetting();

        public virtual bool Active { get; set; } = true;
        public virtual bool Visible { get; set; } = true;

        public virtual Vector2 Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public IList<Component> Components { get { return m_components; } }

        private tween.Tween m_tween;
        /// <summary>Starts tweens of this object's properties by name (see Tween.TweenTo).</summary>
        public tween.Tween Tween { get { return m_tween ?? (m_tween = new tween.Tween(this)); } }

        public GameObject() : this(null, null)
        {
        }

        public GameObject(string _name, string _tag = null)
        {
            Name = _name;
            Tag = _tag;
        }

        public GameObject(Vector2 _position) : this(null, null)
        {
            m_position = _position;
        }

        public void Translate(Vector2 _amount)
        {
            Position += _amount;
        }

        public void Translate(int _x, int _y)
        {
            Translate(new Vector2(_x, _y));
        }

        public void SetActive(bool _active, bool _components = false)
        {
            Active = _active;
            // Visible follows Active, so SetActive(true) also shows an object that was hidden.
            // Components keep their own Active flag unless _components is true.
            Visible = _active;
            if (_components)
            {
                foreach (Component component in m_components)
                {
                    component.Active = _active;
                }
            }
        }

        #region Components
        public T AddComponent<T>(T _component) where T : Component
        {
            // A component belongs to one object at a time. Taking it from another object removes
            // it there first, which runs its Removed.
            if (_component.GameObject != null && _component.GameObject != this)
            {
                _component.GameObject.RemoveComponent(_component);
            }
            // Adding a component that is already on this object changes nothing, but it is still
            // returned.
            if (!m_components.Contains(_component))
            {
                m_components.Add(_component);
                _component.GameObject = this;
                // Before the join, AddedToScene starts the component instead, so it is not started
                // twice.
                if (Joined)
                {
                    _component.Start();
                }
            }
            return _component;
        }

        public void RemoveComponent(Component _component)
        {
            // Removed runs only for a component that was in the list. GameObject is cleared
            // afterwards, so Removed can still reach its owner.
            if (_component != null && m_components.Remove(_component))
            {
                _component.Removed();
                _component.GameObject = null;
            }
        }

        public void RemoveAllComponents()
        {
            // Works over a copy because RemoveComponent shrinks the list during the loop.
            foreach (Component component in m_components.ToArray())
            {
                RemoveComponent(component);
            }
        }

        public bool HasComponent(Component _component)
        {
            return m_components.Contains(_component);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_components)
            {
                // Returns the first match in list order; subclasses of T match too.
                if (component is T typed)
                    return typed;
            }
            return null;
        }

        public Component GetComponent(Type _type)
        {
            foreach (Component component in m_components)
            {
                // IsInstanceOfType also matches subclasses and implemented interfaces.
                if (_type.IsInstanceOfType(component))
                    return component;
            }
            return null;
        }

        public List<T> GetComponents<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (Component component in m_components)
            {
                if (component is T typed)
                    result.Add(typed);
            }
            return result;
        }

        public List<Component> GetComponents(Type _type)
        {
            return m_components.FindAll(_c => _type.IsInstanceOfType(_c));
        }

        /// <summary>
        /// Starts its parts (components) over: each is ended and, while the object is in its
        /// scene, started again, so timers, colliders and the like begin anew.
        /// </summary>
        public void ResetChildren()
        {
            foreach (Component component in m_components.ToArray())
            {
                // Removed runs even before the object has joined, but Start runs only while it is
                // joined.
                component.Removed();
                if (Joined)
                {
                    component.Start();
                }
            }
        }
        #endregion

        #region Life cycle
        internal void AddedToScene(Scene _scene)
        {
            // Scene and Joined are set before Added and Start, so both can already use Scene.
            Scene = _scene;
            Joined = true;
            Added();
            // The copy means a component added during another's Start is not in this loop. Because
            // Joined is already true, AddComponent starts it, and it is started only once.
            foreach (Component component in m_components.ToArray())
            {
                component.Start();
            }
        }

        internal void RemovedFromScene()
        {
            Removed();
            foreach (Component component in m_components.ToArray())
            {
                component.Removed();
            }
            // The object and its components see Removed before their coroutines stop. Scene is
            // cleared last, so Removed can still read it.
            m_coroutines.StopAll();
            Joined = false;
            Scene = null;
        }

        /// <summary>Called when the object joins a scene.</summary>
        public virtual void Added()
        {
        }

        /// <summary>Called when the object leaves its scene.</summary>
        public virtual void Removed()
        {
        }

        public virtual void Update()
        {
            foreach (Component component in m_components.ToArray())
            {
                // Components are read from a copy, so they may remove themselves or others. The
                // owner check skips any that were removed or moved earlier in this same loop.
                if (component.Active && component.GameObject == this)
                    component.Update();
            }
        }

        public virtual void LateUpdate()
        {
            foreach (Component component in m_components.ToArray())
            {
                if (component.Active && component.GameObject == this)
                    component.LateUpdate();
            }
        }

        internal void UpdateCoroutines()
        {
            m_coroutines.Update();
        }

        public virtual void Render(SpriteBatch _spriteBatch)
        {
            // Only a Graphic's Visible is checked here; a component's Active flag does not stop it
            // drawing.
            foreach (Component component in m_components)
            {
                // A hidden graphic is not drawn, whatever kind it is.
                if (component is Graphic graphic && !graphic.Visible)
                    continue;
                component.Render(_spriteBatch);
            }
            // Debug outlines come after every component's normal draw call.
            if (Debug.DebugDraw)
            {
                foreach (Component component in m_components)
                    component.DebugRender(_spriteBatch);
            }
        }
        #endregion

        #region Coroutines
        public IEnumerator StartCoroutine(string _name, IEnumerator _routine)
        {
            return m_coroutines.Start(_routine, _name);
        }

        public IEnumerator StartCoroutine(IEnumerator _routine, string _name = null)
        {
            return m_coroutines.Start(_routine, _name);
        }

        /// <summary>
        /// Starts this object's own parameterless method of that name (one returning an
        /// IEnumerator, public or not) as a coroutine under the same name.
        /// </summary>
        public IEnumerator StartCoroutine(string _methodName)
        {
            // Type.EmptyTypes matches only a parameterless overload on the runtime type. If no
            // such method exists, method is null and Invoke throws. A return value that is not an
            // IEnumerator fails the cast.
            System.Reflection.MethodInfo method = GetType().GetMethod(_methodName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            // The method name doubles as the coroutine's name, so StopCoroutine with that name
            // stops it.
            return StartCoroutine(_methodName, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(string _name)
        {
            m_coroutines.Stop(_name);
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            m_coroutines.Stop(_routine);
        }

        public void StopAllCoroutines()
        {
            m_coroutines.StopAll();
        }

        /// <summary>The running named coroutines, keyed by the hash of their name.</summary>
        public Dictionary<int, IEnumerator> Coroutines
        {
            get { return m_coroutines.Named(); }
        }
        #endregion

        #region Events
        public void SubscribeToEvent(int _eventId)
        {
            // The id list keeps this object from registering the same id twice.
            if (!m_subscriptions.Contains(_eventId))
            {
                m_subscriptions.Add(_eventId);
                EventManager.Subscribe(_eventId, this);
            }
        }

        public void UnsubscribeFromEvent(int _eventId)
        {
            // Unsubscribing from an id that was never subscribed leaves both lists unchanged.
            m_subscriptions.Remove(_eventId);
            EventManager.Unsubscribe(_eventId, this);
        }

        public void UnsubscribeFromAllEvents()
        {
            foreach (int eventId in m_subscriptions)
                EventManager.Unsubscribe(eventId, this);
            m_subscriptions.Clear();
        }

        void IEventHandler.HandleEvent(Event _event)
        {
            // Explicit implementation keeps HandleEvent off the public surface. Subclasses react
            // by overriding HandleEventPrivate.
            HandleEventPrivate(_event);
        }

        bool IEventHandler.Listening
        {
            // An object outside any scene always listens. One inside a scene listens only while
            // that scene is current.
            get { return Scene == null || Scene == SceneManager.CurrentScene; }
        }

        protected virtual void HandleEventPrivate(Event _event)
        {
        }
        #endregion

        /// <summary>Puts the origin of each of its sprites in the sprite's middle.</summary>
        public void CenterOrigin()
        {
            foreach (Component component in m_components)
            {
                // Only components that are components.Sprite are affected; others keep their
                // origin.
                if (component is components.Sprite sprite)
                    sprite.CenterOrigin();
            }
        }

        /// <summary>Position on the screen, through the camera this object is drawn with.</summary>
        public Vector2 GetScreenPosition()
        {
            // The object's own camera comes first, then the scene's main camera. With no scene and
            // no camera of its own, or a non-world setting, Position is already taken as screen
            // coordinates.
            Camera camera = RenderSetting.Camera ?? Scene?.MainCamera;
            if (camera == null || !RenderSetting.IsWorld)
                return Position;
            return camera.WorldToScreen(Position);
        }

        /// <summary>True when the object's position lies inside the view of its camera.</summary>
        public bool OnScreen()
        {
            Vector2 screen = GetScreenPosition();
            // Only the position point is tested, not the object's size, and the edges count as
            // inside. A point at exactly (Screen.Width, Screen.Height) is on screen.
            return screen.X >= 0 && screen.Y >= 0 && screen.X <= Screen.Width && screen.Y <= Screen.Height;
        }
    }
}
