/*
 * Holds a list of game objects and adds them to the current level scene when a FireNodeEvent whose
 * Tag equals ActivationTag arrives. The constructor subscribes to that event type. HideGameObjects
 * despawns the objects into the "Objects" pool, and SpawnHeldObjects adds them back. When
 * SpawnAtPosition is set, both methods move each object to the owner's position.
 */
using DadQuest.src.components;
using DadQuest.src.objects;
using DadQuest.src.objects.nodes;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.enemies
{
	public class GameObjectSpawnerComponent : DQComponent
	{
		public VoidDelegate OnSpawn;

		public string ActivationTag;

		public bool SpawnAtPosition;
		
		public List<Dad.GameObject> HeldObjects;

		public Vector2Delegate OnSpawnEffect;

		public bool Spawned;

		public GameObjectSpawnerComponent(DQGameObject[] _connections, string _activationTag, bool _spawnAtPosition,
			VoidDelegate _onSpawn = null)
		{
			// The list is created first, so it stays empty rather than null when _connections is
			// null, because ConnectGameObjects only replaces it for a non-null array.
			HeldObjects = new List<Dad.GameObject>();
			
			ConnectGameObjects(_connections);
			OnSpawn = _onSpawn;
			
			SpawnAtPosition = _spawnAtPosition;
			ActivationTag = _activationTag;

			SubscribeToEvent(events.EventType.FireNodeEvent);
		}

		public virtual void ConnectGameObjects(DQGameObject[] _connections)
		{
			if (_connections != null)
			{
				// Replaces the list instead of appending, so a later call drops earlier
				// connections.
				HeldObjects = new List<Dad.GameObject>(_connections.Length);
				HeldObjects.AddRange(_connections);
			}
		}
		
		public void HideGameObjects()
		{
			if (HeldObjects != null)
			{
				for (int i = 0; i < HeldObjects.Count; i++)
				{
					Dad.PoolManager.Despawn("Objects", HeldObjects[i]);
					
					// The position is reset after despawning, so the object reappears at the
					// owner's position on the next spawn.
					if (SpawnAtPosition)
						HeldObjects[i].Position = GameObject.Position;
				}
			}
		}

		protected override void HandleEvent(events.GameEvent _gameEvent)
		{
			base.HandleEvent(_gameEvent);

			switch (_gameEvent.Type)
			{
				case events.EventType.FireNodeEvent:
					events.FireNodeEvent fireNodeEvent = (events.FireNodeEvent)_gameEvent;
					if (fireNodeEvent.Tag == ActivationTag)
						SpawnHeldObjects();
					break;
			}
		}

		/// <summary>
		/// Each object is optionally moved first, then passed to OnSpawnEffect at its final
		/// position, then added to the scene. OnSpawn fires and Spawned is set even when the list
		/// is empty. A repeated matching event runs this again with the same objects.
		/// </summary>
		public virtual void SpawnHeldObjects()
		{
			if (HeldObjects != null)
			{
				for (int i = 0; i < HeldObjects.Count; i++)
				{
					if (SpawnAtPosition)
						HeldObjects[i].Position = GameObject.Position;

					if (OnSpawnEffect != null)
						OnSpawnEffect(HeldObjects[i].Position);
					
					levelgeneration.LevelManager.CurrentLevelScene.AddGameObject(HeldObjects[i]);
				}
			}
			
			OnSpawn?.Invoke();
			Spawned = true;
		}

		public delegate void VoidDelegate();
		public delegate void Vector2Delegate(Vector2 _position);
	}
}
