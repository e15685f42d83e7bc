/*
 * An EnemySpawner that ignores the connections it is given. It instead connects every object of
 * type Enemy found in the current level scene, minus itself, and passes that array to the base
 * InitState.
 */
using DadQuest.src.enemies;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using System.Collections.Generic;

namespace DadQuest.src.objects.tower
{
	public class TowerEnemySpawner : EnemySpawner
	{
		public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
		{
			List<DQGameObject> gameObjects = LevelManager.CurrentLevelScene.FindGameObjectsOfType(typeof(Enemy));
			gameObjects.Remove(this);
			
			_connections = gameObjects.ToArray();
			
			base.InitState(_stateName, _tags, _connections);
		}
	}
}
