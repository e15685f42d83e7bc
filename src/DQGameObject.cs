/*
 * Wraps a game object with an ID, a comma-separated tag string, an optional array of linked
 * objects and a state name, which InitState fills in before handing each trimmed tag and each link
 * to overridable check hooks. Incoming engine events go to the base handler first and reach the
 * HandleEvent hook as GameEvents only while the object belongs to a scene. A static coroutine
 * tweens an object's position over time, and small helpers give position differences between two
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Dad;
using Dad.tween;

namespace DadQuest.src
{
    public class DQGameObject : GameObject
    {
        protected string m_ID;
        private string m_tag;
        /// <summary>
        /// Stays null until InitState supplies an array; HasConnections treats null and an empty
        /// array alike as having no links.
        /// </summary>
        private DQGameObject[] m_connections;
        private string m_stateName;

        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public DQGameObject[] Connections
        {
            get { return m_connections; }
        }

        public bool HasConnections
        {
            get { return m_connections != null && m_connections.Length != 0; }
        }

        /// <summary>
        /// Compares each entry with ==; returns false when there are no connections.
        /// </summary>
        public bool ConnectionsContain(GameObject _gameObject)
        {
            if (Connections != null)
            {
                for (int i = 0; i < Connections.Length; i++)
                {
                    if (Connections[i] == _gameObject)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first connection, in array order, whose runtime type passes IsTypeOrSubclass
        /// with _type, or null if none does.
        /// </summary>
        public GameObject ConnectionsContainsType(Type _type)
        {
            if (Connections != null)
            {
                for (int i = 0; i < Connections.Length; i++)
                {
                    GameObject connection = Connections[i];
                    if (connection.GetType().IsTypeOrSubclass(_type))
                        return connection;
                }
            }
            return null;
        }

        public string StateName
        {
            get { return m_stateName; }
            set { m_stateName = value; }
        }

        /// <summary>
        /// Overwrites all three fields on every call, keeps the raw tag string as given, and then
        /// splits it on commas only for the hooks. For example "door, key" calls CheckTag with
        /// "door" and then "key"; "a,,b" also passes an empty string.
        /// </summary>
        public virtual void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            m_tag = _tags;
            m_connections = _connections;
            m_stateName = _stateName;

            if (_tags != null)
            {
                foreach (string tag in _tags.Split(','))
                {
                    string trimmedTag = tag.Trim();
                    CheckTag(trimmedTag);
                }
            }

            if (m_connections != null)
            {
                for (int i = 0; i < m_connections.Length; i++)
                {
                    DQGameObject connection = m_connections[i];
                    CheckConnection(connection);
                }
            }
        }

        protected virtual void CheckTag(string _tag)
        {
        }

        protected virtual void CheckConnection(DQGameObject _gameObject)
        {
        }

        public virtual void PostInit()
        {
        }

        /// <summary>
        /// The tag goes only to the base constructor, so m_tag stays null until InitState or the
        /// Tag setter sets it.
        /// </summary>
        public DQGameObject(string _name = null, string _tag = null) : base(_name, _tag)
        {
            m_connections = null;
        }

        protected override void HandleEventPrivate(Event _event)
        {
            base.HandleEventPrivate(_event);
            if (Scene != null)
            {
                // The cast throws InvalidCastException if an event that is not a GameEvent arrives
                // while the object is in a scene.
                HandleEvent((events.GameEvent)_event);
            }
        }

        protected virtual void HandleEvent(events.GameEvent _gameEvent)
        {
        }

        public void SubscribeToEvent(events.EventType _eventType)
        {
            base.SubscribeToEvent((int)_eventType);
        }

        public void UnsubscribeFromEvent(events.EventType _eventType)
        {
            base.UnsubscribeFromEvent((int)_eventType);
        }

        /// <summary>
        /// Being an iterator, nothing runs until the coroutine is first advanced, so the start
        /// position is read then, not when MoveBy is called. For example, from (10,0) with offset
        /// (5,0) it tweens toward (15,0) and writes each frame's value until the tween reports
        /// completion.
        /// </summary>
        public static IEnumerator MoveBy(DQGameObject _gameObject, Vector2 _offset, float _duration, EaseFunc _ease)
        {
            Vector2 startPos = _gameObject.Position;
            Vector2 endPos = startPos + _offset;
            TweenInstance<Vector2> moveBy = new TweenInstance<Vector2>(startPos, endPos, _duration, _ease, null);
            Tween.StartVector2(moveBy, 0f);

            while (!moveBy.Complete)
            {
                _gameObject.Position = moveBy.Value;
                yield return null;
            }

            // Snaps to the exact target, since the last value copied inside the loop may fall
            // short of it.
            _gameObject.Position = endPos;
        }

        /// <summary>
        /// Draws this object at the depth a T is drawn at: in T's render space, on T's render
        /// layer.
        /// </summary>
        public void SetRelativeDepth<T>() where T : GameObject, new()
        {
            // A throwaway T is built on every call only to read its settings, so T's constructor
            // side effects run each time.
            T reference = new T();
            RenderSetting.Type = reference.RenderSetting.Type;
            RenderLayer = reference.RenderLayer;
        }

        /// <summary>
        /// Returns a vector, not a length, pointing from the other object to this one: (3,4) minus
        /// (1,1) gives (2,3).
        /// </summary>
        public Vector2 DistanceTo(DQGameObject _other)
        {
            return Position - _other.Position;
        }

        public static Vector2 GetDistanceBetween(DQGameObject _this, DQGameObject _that)
        {
            // Same subtraction as DistanceTo, with _this taking the role of the instance.
            return _this.Position - _that.Position;
        }
    }
}
