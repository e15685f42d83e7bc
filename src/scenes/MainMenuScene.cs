/*
 * Runs the title screen as a small state machine. The constructor puts a MenuStateMachine on its
 * own GameObject, starting in the given MenuState, then builds the title, dad, start sign and menu
 * stack. Init moves a Start scene straight to Opening, and starts the title loop unless it is
 * already playing. Each frame, Update reads the current state and calls GoToState on confirm,
 * start, back or mouse input. It also bobs the title and rocks the dad sprite. The handlers that
 * take a sender and EventArgs reset or set up flags and level generation before changing scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.bgeditor;
using DadQuest.src.leveleditor;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Data;

namespace DadQuest.src.scenes
{
    public partial class MainMenuScene : DQScene
    {

		private GameObject m_title;
        private GameObject m_dad;

		private ParticleEmitter m_particleEmitter;
		private Timer m_particleEmitTimer;

		private MenuStateMachine m_menuControl;
        private MainMenuSignPost mainSignPost;

        private TweenInstance<float> m_dadRotateTween;

        private GameObject m_clouds1;
        private GameObject m_clouds2;

        public enum MenuState : int {
			Start,
			Opening,
			GameSelection,
			Options,
		}

		public MainMenuScene(MenuState _startState)
		{
            Screen.BackColor = Color.White;

			// The state machine stores states as ints, so MenuState values are cast both ways
			// throughout.
			m_menuControl = new MenuStateMachine((int)_startState);
			GameObject stateMachine = new GameObject();
			stateMachine.AddComponent(m_menuControl);
			AddGameObject(stateMachine);

			CreateTitle();
			CreateDad();
			CreateStartSign();
			CreateMenuStack();
		}

		private void CreateParticles() {
			GameObject dust = new GameObject();
			dust.RenderLayer = -10;
            dust.AddComponent(m_particleEmitter = new ParticleEmitter());
			m_particleEmitter.CreatePool("dust", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_6x6)), 15);
			// Each callback emits one dust particle.
			m_particleEmitTimer = new Timer(0.3f, true, EmitParticle, true);
			dust.AddComponent(m_particleEmitTimer);
			AddGameObject(dust);
		}

		private void EmitParticle() {
            // Spans the full screen width and the half-screen height below the camera position
            // shifted down by half a screen. Example: a 1280×720 screen with the camera at (0,0)
            // gives (0, 360, 1280, 360).
            Rectangle camBounds = new Rectangle(MainCamera.Position.ToPoint() + new Point(0, Screen.Height / 2), new Point(Screen.Width, Screen.Height / 2));
			
			float posX = DadMath.RandomRange(camBounds.Left, camBounds.Right); 
            float posY = DadMath.RandomRange(camBounds.Top, camBounds.Bottom); 

            ParticleInitInfo particleInit = new ParticleInitInfo(1.0f);
			Vector2 speed = new Vector2(DadMath.RandomRange(-60, 60), DadMath.RandomRange(-60, -10));
			particleInit.SetPhysics(speed, Vector2.Zero);
			
			particleInit.StartScale = Vector2.One * DadMath.RandomRange(0.75f, 1.25f);
			// Fades from white to fully transparent over one second.
			particleInit.SetColorTween(Color.White, new Color(Color.White, 0), 1.0f, Ease.Linear);

			m_particleEmitter.Emit("dust", new Vector2(posX, posY), particleInit);
		}

		public override void Init()
		{
			base.Init();
			DadEngine.Instance.IsMouseVisible = false;
			DadGame.CursorVisible = true;
			
            // A scene built in Start therefore enters at Opening.
            if (m_menuControl.CurrentState == (int)MenuState.Start) {
                GoToState(MenuState.Opening);

            }

            // The sign post takes input only when the scene enters in GameSelection. Its selection
            // returns to the first entry on every Init.
            mainSignPost.InputEnabled = m_menuControl.CurrentState == (int)MenuState.GameSelection;
            mainSignPost.SetSelectIndex(0);

            // The music is restarted only when nothing is playing or a different track is playing,
            // so returning from another menu keeps the title loop going uninterrupted.
            if(Audio.MainMusic == null || Audio.MainMusic.Name != SfxEnum.MUSIC_TitleLoop.ToString()) {
				Dad.Audio.StopAllMusic();
				Audio.MainMusic = Dad.Audio.PlayMusic(SfxEnum.MUSIC_TitleLoop.ToString(), 0.2f, 0, -1);
			}
		}

		private void CreateBackground()
		{
		}


		public override void Update()
		{
			base.Update();
						
			// Keys 0, 1, 2 and L work in every state: 0 toggles debug drawing, 1 opens the child
			// position editor, 2 opens the background chunk editor, and L reloads the JSON assets.
			if(Input.Keyboard.Pressed(Keys.D0)) {
				Debug.DebugDraw = !Debug.DebugDraw;
			}
			if(Input.Keyboard.Pressed(Keys.D1)) {
				ChildPosEditor();
			}
			else if(Input.Keyboard.Pressed(Keys.D2)) {
				SceneManager.GotoScene(new BGChunkEditorScene());
			}

			if(Input.Keyboard.Pressed(Keys.L)) {
				DadGame.LoadAllJSONAssets();
			}

			switch(m_menuControl.CurrentState) {
				case (int)MenuState.Start:
					if(GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed) || Input.Mouse.LeftClicked) {
						GoToState(MenuState.Opening);
					}
					break;

				case (int)MenuState.Opening:
					if(Input.Keyboard.Pressed(Keys.Escape)) {
						DadEngine.Instance.Exit();
					}
					if(GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed) || GameInput.GetInput(GameInput.SpecialInput.StartPressed) || Input.Mouse.LeftClicked) {
						GoToState(MenuState.GameSelection);
					}
					if(m_menuControl.GetCurrentTween(m_title) != null && m_menuControl.GetCurrentTween(m_title).Complete) {
						// After the title's tween completes, its Y bobs 3 units around a third of
						// the screen height. Example: with a height of 720 it moves between 237
						// and 243.
						m_title.Position = new Vector2(m_title.Position.X, (Screen.Height / 3) - (float)Math.Sin(Time.TotalTime * 2.0f) * 3.0f);
					}
					break;

				case (int)MenuState.GameSelection:
					if(GameInput.GetInput(GameInput.SpecialInput.BackPressed)) {
						GoToState(MenuState.Opening);
					}
					break;

				case (int)MenuState.Options:
					if(GameInput.GetInput(GameInput.SpecialInput.BackPressed)) {
						GoToState(MenuState.Opening);
					}
					break;
			}

			// While the rotation tween runs, it sets the rotation directly. Afterwards, only in
			// Opening, Rotate is applied each frame with an amount swinging within ±0.125 degrees,
			// which rocks the sprite back and forth.
			if(m_dadRotateTween != null && !m_dadRotateTween.Complete) {
				m_dad.GetComponent<Sprite>().Rotation = m_dadRotateTween.Value;
			}
			else {
				if(m_menuControl.CurrentState == (int)MenuState.Opening) {
					m_dad.GetComponent<Sprite>().Rotate(MathHelper.ToRadians((float)Math.Sin(Time.TotalTime * 2.0f) * 0.125f));
				}
			}
        }

		public void InitialStart()
		{
			GoToState(MenuState.GameSelection);
		}

		void LoadGame(object _sender, EventArgs e)
		{
			Audio.MainMusic?.Stop();
			Flags.Init();
			// Flags are reset before Continue resumes the game.
			LevelGeneration.Continue();
		}

		void NewGame(object _sender, EventArgs e)
		{
			Audio.MainMusic?.Stop();
			Flags.Init();
			// New games use this same seed string every time; it is stored in the flags and passed
			// to InitGame.
			Flags.SetString(FlagType.Seed, "Dad");
			LevelGeneration.InitGame("Dad");
			SceneManager.GotoSceneTransition(new IntroVideoScene(), TransitionEffect.FadeToBlack, 1.5f, false);
		}

		void Options(object _sender, EventArgs e)
		{
			SceneManager.GotoSceneTransition(new OptionMenuScene(), TransitionEffect.FadeToWhite, 0.5f, true);
		}

		void Arcade(object _sender, EventArgs e)
		{
			Flags.Init();
			// The arcade path resets flags, then opens the new-game menu with true.
			SceneManager.GotoSceneTransition(new NewGameMenuScene(true), TransitionEffect.FadeToWhite, 0.5f, true);
		}

		void VultureTest()
		{
			SceneManager.GotoSceneTransition(new VultureTestScene(), TransitionEffect.FadeToWhite, 0.5f, true);
		}

		void LevelEditor(object _sender, EventArgs e)
		{

			Audio.MainMusic?.Stop();
			// A game as PlayerTestArea starts one (flags, world, inventory, a child), standing in
			// the first region, for the editor's Ctrl+1 play-test, whose HUD and objects read them.
			Flags.Init();
			LevelGeneration.InitGame("playertestarea");
			ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
			LevelManager.CurrentRegion = LevelManager.GetLevelData(RegionEnum.Tutorial);
			SceneManager.GotoLevelEditor("DefaultChunk");
		}

		void SceneEditor(object _sender, EventArgs e)
		{
			// The window is half the display size. Its position uses Screen's size as it stands
			// before the ResizeWindow call below.
			int screenWidth = (int)(DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Width * 0.5f);
			int screenHeight = (int)(DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Height * 0.5f);
			DadEngine.Instance.Window.Position = new Point((screenWidth / 2) - Screen.Width / 2, (screenHeight / 2) - Screen.Height / 2);
			Screen.ResizeWindow(screenWidth, screenHeight);
			Screen.BorderLess = false;
			SceneManager.GotoSceneTransition(new SceneEditor(), TransitionEffect.FadeToWhite, 0.1f, true);
		}

		void PlayerTestArea()
		{
			LevelGeneration.InitGame("playertestarea");
			ChildStats.Reset(PlayerManager.GetChildClass(ChildClassEnum.Child_Male));
			SceneManager.GotoSceneTransition(new GeneratedLevelArea("Content\\Assets\\json\\levelchunks\\Chunk_PlayerTestArea.JSON"), TransitionEffect.FadeToWhite, 0.25f, true);
		}

		void ChildPosEditor()
		{
			// Fills the whole display as a borderless window.
			int screenWidth = DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Width;
			int screenHeight = DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Height;
			Screen.ResizeWindow(screenWidth, screenHeight);
			Screen.BorderLess = true;
			SceneManager.GotoSceneTransition(new ChildHoldPositionEditor(), TransitionEffect.FadeToWhite, 0.2f, true);
		}

		void ObberioTestArea()
		{
			Flags.Init();
			SceneManager.GotoScene(new TestArea());

		}
    }
}
