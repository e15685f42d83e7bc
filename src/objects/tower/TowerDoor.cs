/*
 * A tag door covered by a manhole lid until the level's EnemySpawner reports all enemies dead.
 * PostInit places a TowerDoorCover unless the door was tagged "Open" and looks up the spawner.
 * Update starts the spawn once the player is on the ground and later opens the door. Opening runs
 * a short cutscene that focuses the camera and launches the cover. Entering pops the player
 * upward, waits 1 s and then runs the base transfer.
 */
using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using System.Collections;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects.tower
{
	public class TowerDoor : TagDoor
	{
		protected TowerDoorCover m_doorCover;

		public EnemySpawner m_spawner;
		bool m_spawned;
		bool m_opened;
		bool m_transferring;
		
		protected override Sprite CreateSprite()
		{
			m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_ManholeCover),
				new Rectangle(0 + 96, 0, 1 * 96, 16));
			// The origin sits at the bottom centre, so the door's position marks its base.
			m_sprite.Origin = new Vector2(Sprite.HalfWidth, Sprite.Height);

			return m_sprite;
		}

		protected override void CheckTag(string _tag)
		{
			base.CheckTag(_tag);

			if(_tag == "Open")
				m_opened = true;
		}
		
		public override void PostInit()
		{
			base.PostInit();
			
			// m_opened is true here only if CheckTag has already seen an "Open" tag; in that case
			// no cover is created.
			if(!m_opened)
			{
				m_doorCover = PoolManager.Create<TowerDoorCover>(Position);
				// The door and its cover are drawn one layer below PlayerArm.
				m_doorCover.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm) - 1;
				m_doorCover.PostInit();
			}
			
			m_spawner = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(EnemySpawner)) as EnemySpawner;

			RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm) - 1;
		}

		protected override bool CanInteract()
		{
			// Allowed only once the door is opened and either there is no spawner or all its
			// enemies are dead.
			return base.CanInteract() && m_opened && ((m_spawner != null && m_spawner.AllEnemiesDead()) || m_spawner == null);
		}

		public override void Update()
		{
			base.Update();

			if (m_spawner != null)
			{
				// m_spawned limits this to one start of Spawn, which waits 0.5 s before spawning
				// the spawner's held objects.
				if (PlayerManager.Player.OnGround &&  m_spawner.HasConnections && !m_spawned)
				{
					StartCoroutine(nameof(Spawn), Spawn());
				}

				// Without a spawner the door never opens from Update; only an "Open" tag or a
				// direct Open call opens it.
				if(!m_opened && !m_transferring)
					HandleCheckOpen();
			}
		}

		protected virtual void HandleCheckOpen()
		{
			if (m_spawner.AllEnemiesDead())
			{
				Open();
			}
		}

		IEnumerator Spawn()
		{
			m_spawned = true;
			yield return Coroutine.Wait(.5f);
			m_spawner.Spawner.SpawnHeldObjects();
		}

		/// <summary>
		/// m_opened is set at once, so Update stops checking before the cover finishes launching.
		/// </summary>
		public void Open(float _initialPause = 0.1f, float _cameraPause = 1f)
		{
			m_opened = true;
			StartCoroutine(nameof(Open), LaunchCover(_initialPause, _cameraPause));
		}

		/// <summary>
		/// With the defaults, the player is held in cutscene mode for 0.1 + 0.25 + 1 + 1.25 + 0.3 =
		/// 2.9 s.
		/// </summary>
		IEnumerator LaunchCover(float _initialPause = 0.1f, float _cameraPause = 1f)
		{
			PlayerManager.PlayerEnterCutscene(true);
			yield return Coroutine.Wait(_initialPause);
			PlayerManager.TurnPlayerTowardsObject(this);
			yield return Coroutine.Wait(.25f);
			PlayerManager.ChangeCameraTargetTo(this, 5f);
			yield return Coroutine.Wait(_cameraPause);
			m_doorCover.Launch();
			yield return Coroutine.Wait(1.25f);
			PlayerManager.ChangeCameraTargetToPlayer();
			yield return Coroutine.Wait(.3f);
			PlayerManager.PlayerExitCutscene();
		}

		
		public override void HandleDoorTransfer()
		{
			StartCoroutine("Transfer", DoorTransfer());	
		}
		
		IEnumerator DoorTransfer()
		{
			// m_transferring stops Update from reopening the door during the transfer, and
			// clearing m_opened makes CanInteract false.
			m_transferring = true;
			m_opened = false;
			
			PlayerManager.PlayerEnterCutscene(true);
			PlayerManager.Player.Physics.ApplyImpulse(Axis2D.Y, -250f);
			PlayerManager.Player.Physics.SolidLayer = "";

			LevelManager.CurrentLevelScene.CameraControl.Target.FollowSpeed = 0f;
			
			// The current chunk's ground layer is moved to the same layer as the door and cover.
			LevelManager.CurrentLevelScene.GetCurrentChunk().GetTilesetLayer("Ground").RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm)-1;
			
			yield return Coroutine.Wait(1f);
			base.HandleDoorTransfer();
			
		}
	}
}
