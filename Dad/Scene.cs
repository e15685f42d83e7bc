using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>
    /// Holds the game objects of one screen of the game. Adding and removing take effect between
    /// updates: an added object belongs to the scene at once (its Scene is set, lookups find it),
    /// but joins, with Added() and its components' Start(), only after the current update; a
    /// removed object stops updating at once and leaves, with Removed(), after it. So an object can
    /// be added and then set up, or removed and still reach its scene, in the same frame.
    /// While the game is paused only objects drawn in screen space are updated.
    /// </summary>
    public class Scene : IEventHandler
    {
        private readonly List<GameObject> m_gameObjects = new List<GameObject>();
        private readonly List<GameObject> m_toAdd = new List<GameObject>();
        private readonly List<GameObject> m_toRemove = new List<GameObject>();

        public Camera MainCamera { get; private set; }
        public CameraController CameraControl { get; private set; }

        public int NumGameObjects { get { return m_gameObjects.Count; } }
        /// <summary>The objects that belong to the scene, those about to join included.</summary>
        public IList<GameObject> GameObjects { get { return Members.ToList(); } }

        public Scene()
        {
            MainCamera = new Camera();
            CameraControl = new CameraController(MainCamera);
        }

        #region Life cycle
        /// <summary>Called each time the scene becomes the current one.</summary>
        public virtual void Init()
        {
        }

        /// <summary>Called right after Init.</summary>
        public virtual void PostInit()
        {
        }

        public virtual void Update()
        {
            foreach (GameObject gameObject in m_gameObjects.ToArray())
            {
                if (gameObject.Scene != this || !gameObject.Active || m_toRemove.Contains(gameObject))
                    continue;
                if (Pause.Paused && gameObject.RenderSetting.IsWorld)
                    continue;
                gameObject.Update();
                if (gameObject.Scene == this)
                    gameObject.UpdateCoroutines();
            }
        }

        public virtual void LateUpdate()
        {
            foreach (GameObject gameObject in m_gameObjects.ToArray())
            {
                if (gameObject.Scene != this || !gameObject.Active || m_toRemove.Contains(gameObject))
                    continue;
                if (Pause.Paused && gameObject.RenderSetting.IsWorld)
                    continue;
                gameObject.LateUpdate();
            }
            if (!Pause.Paused)
                CameraControl.Update();
        }

        /// <summary>Called when another scene takes this one's place.</summary>
        public virtual void End()
        {
        }

        /// <summary>
        /// Draws visible objects from the highest render layer to the lowest, so lower layers end
        /// up in front; objects on one layer keep the order they were added in.
        /// </summary>
        public virtual void Render(SpriteBatch _spriteBatch)
        {
            GraphicsDevice device = _spriteBatch.GraphicsDevice;
            Viewport screenViewport = device.Viewport;
            IEnumerable<GameObject> ordered = m_gameObjects.Where(_g => _g.Visible).OrderByDescending(_g => _g.RenderLayer);

            bool open = false;
            Matrix currentMatrix = Matrix.Identity;
            Effect currentEffect = null;
            Viewport currentViewport = screenViewport;

            foreach (GameObject gameObject in ordered.ToArray())
            {
                RenderSetting setting = gameObject.RenderSetting;
                Matrix matrix = Matrix.Identity;
                if (setting.IsWorld)
                {
                    Camera camera = setting.Camera ?? MainCamera;
                    matrix = camera.GetTransform(setting.Parallax);
                }
                Viewport viewport = setting.HasViewport ? setting.Viewport : screenViewport;

                foreach (Effect effect in setting.Effect == null && setting.Effects.Count > 0 ? setting.Effects.ToArray() : new[] { setting.Effect })
                {
                    if (!open || matrix != currentMatrix || effect != currentEffect || !SameViewport(viewport, currentViewport))
                    {
                        if (open)
                            _spriteBatch.End();
                        device.Viewport = viewport;
                        _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, RasterizerState.CullNone, effect, matrix);
                        open = true;
                        currentMatrix = matrix;
                        currentEffect = effect;
                        currentViewport = viewport;
                    }
                    gameObject.Render(_spriteBatch);
                }
            }
            if (open)
                _spriteBatch.End();
            device.Viewport = screenViewport;
        }

        private static bool SameViewport(Viewport _a, Viewport _b)
        {
            return _a.Bounds == _b.Bounds;
        }
        #endregion

        #region Game objects
        public GameObject AddGameObject(GameObject _gameObject)
        {
            if (_gameObject.Scene == this)
            {
                if (!m_toRemove.Remove(_gameObject))
                    return _gameObject;
                // Added again before it left: it leaves now and joins afresh.
                m_gameObjects.Remove(_gameObject);
                _gameObject.RemovedFromScene();
            }
            else if (_gameObject.Scene != null)
            {
                _gameObject.Scene.RemoveNow(_gameObject);
            }

            _gameObject.Scene = this;
            m_toAdd.Add(_gameObject);
            return _gameObject;
        }

        public GameObject AddGameObject(GameObject _gameObject, Vector2 _position)
        {
            _gameObject.Position = _position;
            return AddGameObject(_gameObject);
        }

        public GameObject AddGameObject(GameObject _gameObject, int _renderLayer)
        {
            _gameObject.RenderLayer = _renderLayer;
            return AddGameObject(_gameObject);
        }

        /// <summary>Called after an object has joined this scene.</summary>
        public virtual void GameObjectAdded(GameObject _gameObject)
        {
        }

        public void RemoveGameObject(GameObject _gameObject)
        {
            if (_gameObject == null || _gameObject.Scene != this)
                return;
            if (m_toAdd.Remove(_gameObject))
                _gameObject.Scene = null;
            else if (!m_toRemove.Contains(_gameObject))
                m_toRemove.Add(_gameObject);
        }

        private void RemoveNow(GameObject _gameObject)
        {
            if (m_toAdd.Remove(_gameObject))
            {
                _gameObject.Scene = null;
                return;
            }
            m_toRemove.Remove(_gameObject);
            m_gameObjects.Remove(_gameObject);
            _gameObject.RemovedFromScene();
        }

        /// <summary>
        /// Lets the objects removed since the last call leave and the added ones join, including
        /// those that joining objects add. Called between updates.
        /// </summary>
        public void ApplyChanges()
        {
            while (m_toRemove.Count > 0 || m_toAdd.Count > 0)
            {
                GameObject[] leaving = m_toRemove.ToArray();
                m_toRemove.Clear();
                foreach (GameObject gameObject in leaving)
                {
                    m_gameObjects.Remove(gameObject);
                    gameObject.RemovedFromScene();
                }

                GameObject[] joining = m_toAdd.ToArray();
                m_toAdd.Clear();
                foreach (GameObject gameObject in joining)
                {
                    m_gameObjects.Add(gameObject);
                    gameObject.AddedToScene(this);
                    GameObjectAdded(gameObject);
                }
            }
        }

        private IEnumerable<GameObject> Members
        {
            get { return m_gameObjects.Concat(m_toAdd).Where(_g => !m_toRemove.Contains(_g)); }
        }

        /// <summary>The first object with this name, or null.</summary>
        public GameObject GetInstance(string _name)
        {
            return Members.FirstOrDefault(_g => _g.Name == _name);
        }

        /// <summary>Every object whose tag is the given one.</summary>
        public IList<GameObject> FindAllGameObjects(string _tag)
        {
            return Members.Where(_g => _g.Tag == _tag).ToList();
        }

        public List<Component> FindAllComponents(Type _type)
        {
            List<Component> result = new List<Component>();
            foreach (GameObject gameObject in Members)
                result.AddRange(gameObject.GetComponents(_type));
            return result;
        }
        #endregion

        #region Events
        public void SubscribeToEvent(int _eventId)
        {
            EventManager.Subscribe(_eventId, this);
        }

        public void UnsubscribeFromEvent(int _eventId)
        {
            EventManager.Unsubscribe(_eventId, this);
        }

        bool IEventHandler.Listening { get { return SceneManager.CurrentScene == this; } }

        void IEventHandler.HandleEvent(Event _event)
        {
            HandleEventPrivate(_event);
        }

        protected virtual void HandleEventPrivate(Event _event)
        {
        }
        #endregion
    }
}
