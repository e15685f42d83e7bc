/*
 * Builds a test playground. Init seeds and runs level generation, then places a pooled player, a
 * small tiled ground with collision, a grid overlay, a one-way platform and a push box, with the
 * platform and box positioned from the player. CreateGround builds the ground from two text grids.
 * WaitForKey is a coroutine that keeps yielding until a key is pressed.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.effects;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Color = Microsoft.Xna.Framework.Color;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Input = Dad.input.Input;
using DadQuest.src.leveleditor;

namespace DadQuest.src.scenes
{
	public class TestArea : DQScene
	{
		Player m_player;
		OneWayPlatform m_oneWayPlatform;
		PushBox m_box;

		FadeToWhiteEffect m_effectTest;

		MessageBox m_testBox;

		ColorTweenInstance m_tween;
		public TestArea() {
		}

		public override void Init() {
			base.Init();

			LevelGeneration.InitGame("Default");
			LevelGeneration.GenerateNewGame(JsonEnum.LevelGenerationValues);

			Screen.BackColor = Color.White;

			Input.Mouse.IsVisible = true;
			PoolManager.CreatePool("Player");
			// The player spawns at one third of the screen width and height, and the platform and
			// box below are placed relative to this position.
			m_player = (Player)PoolManager.Spawn(typeof(Player), "Player", Screen.Dimensions / 3);
			m_player.RenderLayer = 0;

			AddGameObject(CreateGround());

			GameObject gridObject = PoolManager.Create<GameObject>(new Vector2());

			gridObject.RenderLayer = 1000;
			// One 32-pixel cell for every whole 32 pixels of screen, so a 1280-wide screen gets 40
			// columns.
			gridObject.AddComponent<GridRenderer>(new GridRenderer(Screen.Width / 32, Screen.Height / 32, 32, 32, Color.LightGray, 1));
			AddGameObject(gridObject);

			PoolManager.CreatePool("Enemy");

			m_oneWayPlatform = PoolManager.Create<OneWayPlatform>(new Vector2(m_player.Position.X - 150, m_player.Position.Y + 65));
			m_oneWayPlatform.Init(CollisionSide.Bottom);
			m_box = PoolManager.Create<PushBox>(new Vector2(m_player.Position.X + 100, m_player.Position.Y - 100));

			AddGameObject(m_box);
		}

		private void HandleEvent(Dad.Event _event) {
			// The cast throws an InvalidCastException for any event that is not a GameEvent.
			GameEvent gEvent = (GameEvent)_event;
			Console.WriteLine(_event.Name);
			switch (gEvent.Type) {
				case EventType.String:
					Console.WriteLine(((StringEvent)_event).String);
					break;

			}
		}

		public GameObject CreateGround() {
			string tilemapInfo =
			"1,1,1,1,1,1,0,0,1,1\r\n" +
			"            0,0,0,0,0,1,0,0,0,1\r\n" +
			"            0,0,0,0,0,1,1,0,0,1\r\n" +
			"            1,1,1,1,1,1,1,1,1,1";
			// The ground is a 10 by 4 grid of 32-pixel cells at (320, 480), so both components
			// cover 320 by 128 pixels.
			GameObject ground = new GameObject((string)null, "solid");
			ground.Position = new Vector2(320, 480);

			GridCollider collider = new GridCollider(10, 4, 32, 32);
			collider.LoadFromString(tilemapInfo);
			ground.AddComponent(collider);

			// Same layout as the collision grid, with -1 in every cell where the collision grid
			// has 0.
			string tilemapGraphics =
			"1,1,1,1,1,1,-1,-1,1,1\r\n" +
			"            -1,-1,-1,-1,-1,1,-1,-1,-1,1\r\n" +
			"            -1,-1,-1,-1,-1,1,1,-1,-1,1\r\n" +
			"            1,1,1,1,1,1,1,1,1,1";

			Tilemap tilemap = new Tilemap(Assets.GetTexture2D(TextureEnum.Tileset_Forest_Ground), 320, 128, 32, 32);
			tilemap.LoadFromString(tilemapGraphics);
			ground.AddComponent(tilemap);
			return ground;
		}
		public IEnumerator WaitForKey(Keys _key) {
			// Logs and yields null on each check until the key is pressed, then logs the press and
			// ends.
			while (Input.Keyboard.Pressed(_key) == false) {
				Console.WriteLine(_key.ToString() + " wasn't pressed");
				yield return null;
			}
			Console.WriteLine(_key.ToString() + " was pressed!");
		}
	}
}
