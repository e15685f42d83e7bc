/*
 * Keeps idle game objects in named pools so they can be reused. PoolManager.Spawn takes an idle
 * object of the exact type from the named pool, or makes one. It records which pool owns the
 * object, positions it and adds it to the current scene. Despawn and Destroy take the object out
 * of the scene and give it back to a pool. SceneEnded drops non-permanent pools and the owner
 * records that point to them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad
{
    /// <summary>Idle game objects kept for reuse.</summary>
    public class Pool
    {
        private readonly List<GameObject> m_idle = new List<GameObject>();

        public string Name { get; private set; }
        public bool Permanent { get; private set; }

        public Pool(string _name, bool _permanent)
        {
            Name = _name;
            Permanent = _permanent;
        }

        /// <summary>Makes _count objects of type T ready in this pool.</summary>
        public Pool CreateObjectPool<T>(int _count) where T : GameObject, new()
        {
            for (int i = 0; i < _count; i++)
                m_idle.Add(new T());
            return this;
        }

        /// <summary>An idle object of exactly this type, taken out of the pool, or null.</summary>
        public GameObject Take(Type _type)
        {
            // Matches the exact runtime type, so a pool holding a subclass never serves a request
            // for its base type, and the reverse.
            int index = m_idle.FindIndex(_g => _g.GetType() == _type);
            if (index < 0)
                return null;
            GameObject gameObject = m_idle[index];
            m_idle.RemoveAt(index);
            return gameObject;
        }

        public void Return(GameObject _gameObject)
        {
            // Returning an object twice keeps only one entry, so it cannot be handed out twice.
            if (!m_idle.Contains(_gameObject))
                m_idle.Add(_gameObject);
        }
    }

    /// <summary>
    /// Named pools. Spawn takes an idle object of the type from the pool (or makes one) and puts
    /// it in the current scene; Despawn and Destroy take it out of the scene and back to its pool.
    /// Pools end with their scene unless they are permanent.
    /// </summary>
    public static class PoolManager
    {
        private static readonly Dictionary<string, Pool> s_pools = new Dictionary<string, Pool>();
        /// <summary>
        /// Which pool each handed-out object goes back to on Destroy; objects made fresh by Create
        /// have no entry.
        /// </summary>
        private static readonly Dictionary<GameObject, Pool> s_owners = new Dictionary<GameObject, Pool>();

        public static Pool CreatePool(string _name)
        {
            if (!s_pools.TryGetValue(_name, out Pool pool))
                s_pools[_name] = pool = new Pool(_name, false);
            return pool;
        }

        public static Pool CreatePermanentPool(string _name)
        {
            // A non-permanent pool of the same name is replaced, and its idle objects can no
            // longer be reached through the manager.
            if (!s_pools.TryGetValue(_name, out Pool pool) || !pool.Permanent)
                s_pools[_name] = pool = new Pool(_name, true);
            return pool;
        }

        public static Pool GetPool(string _name)
        {
            s_pools.TryGetValue(_name, out Pool pool);
            return pool;
        }

        public static bool CheckIfPoolExists(string _name)
        {
            return s_pools.ContainsKey(_name);
        }

        public static T Spawn<T>(string _pool, Vector2 _position) where T : GameObject, new()
        {
            return (T)Spawn(typeof(T), _pool, _position);
        }

        public static GameObject Spawn(Type _type, string _pool, Vector2 _position)
        {
            Pool pool = CreatePool(_pool);
            // Activator.CreateInstance needs a public parameterless constructor, and a type that
            // is not a GameObject fails at this cast.
            GameObject gameObject = pool.Take(_type) ?? (GameObject)Activator.CreateInstance(_type);
            return Place(gameObject, pool, _position);
        }

        /// <summary>Like Spawn, from whichever pool holds an idle object of the type.</summary>
        public static T Create<T>(Vector2 _position) where T : GameObject, new()
        {
            // Pools are tried in dictionary order, so when several pools hold an idle T, this code
            // does not fix which one serves it.
            foreach (Pool pool in s_pools.Values)
            {
                GameObject idle = pool.Take(typeof(T));
                if (idle != null)
                    return (T)Place(idle, pool, _position);
            }
            return (T)Place(new T(), null, _position);
        }

        private static GameObject Place(GameObject _gameObject, Pool _pool, Vector2 _position)
        {
            if (_pool != null)
                s_owners[_gameObject] = _pool;
            _gameObject.Position = _position;
            SceneManager.CurrentScene?.AddGameObject(_gameObject);
            return _gameObject;
        }

        public static void Despawn(string _pool, GameObject _gameObject)
        {
            _gameObject.Scene?.RemoveGameObject(_gameObject);
            // The object is back in the pool at once but leaves the scene only at the scene's next
            // ApplyChanges. Spawning it again before then takes it from the pool and adds it to
            // the scene afresh.
            CreatePool(_pool).Return(_gameObject);
            s_owners.Remove(_gameObject);
        }

        public static void Destroy(GameObject _gameObject)
        {
            _gameObject.Scene?.RemoveGameObject(_gameObject);
            // Objects without an owner record, such as ones Create made fresh, only leave the
            // scene.
            if (s_owners.TryGetValue(_gameObject, out Pool pool))
            {
                pool.Return(_gameObject);
                s_owners.Remove(_gameObject);
            }
        }

        internal static void SceneEnded()
        {
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            List<string> ended = new List<string>();
            foreach (KeyValuePair<string, Pool> pair in s_pools)
            {
                if (!pair.Value.Permanent)
                    ended.Add(pair.Key);
            }
            foreach (string name in ended)
                s_pools.Remove(name);
            List<GameObject> orphans = new List<GameObject>();
            // Owner records pointing to non-permanent pools go too, so a later Destroy of such an
            // object only takes it out of its scene.
            foreach (KeyValuePair<GameObject, Pool> pair in s_owners)
            {
                if (!pair.Value.Permanent)
                    orphans.Add(pair.Key);
            }
            foreach (GameObject orphan in orphans)
                s_owners.Remove(orphan);
        }
    }
}
