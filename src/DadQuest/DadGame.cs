/*
 * Runs the game's startup and per-frame hooks on top of the engine base class, and holds shared
 * helpers for JSON files. Initialize reads or defaults the config, sizes the screen, sets up
 * input, text, inventory and the level editor, and then opens the logo scene. LoadContent then
 * registers every texture, font, sound, effect and JSON string under its enum or file name. Update
 * and Draw add inventory and toy input, plus a custom cursor, after the base frame. The static
 * Config is shared by Initialize, ToggleFullscreen and SaveConfig.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DadQuest.src;
using Dad;
using Dad.components;
using DadQuest.src.scenes;
using DadQuest.src.inventory;
using DadQuest.src.hud;
using DadQuest.src.leveleditor;
using DadQuest.src.player;
using Dad.input;
using DadQuest.Data;

namespace DadQuest
{
	/// <summary>
	/// Settings kept in DadConfig.JSON in the working directory; a field missing from the file
	/// keeps the default it is given here.
	/// </summary>
	public class DadConfig
	{
		public bool StartFullscreen = false;
	}

	public class DadGame : DadEngine
	{
		#region LifeCycle
		public DadGame()
			: base(800, 450, 60)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// Load the config
			if(File.Exists("DadConfig.JSON")) {
				using (FileStream configFile = File.Open("DadConfig.JSON", FileMode.Open)) {
					using (StreamReader configReader = new StreamReader(configFile)) {
						Config = JsonConvert.DeserializeObject<DadConfig>(configReader.ReadToEnd());	
					}
				}
			}
			else {
				Config = new DadConfig();
			}

			if(Config.StartFullscreen) {
				Screen.ActivateFullscreen();
			}

			// On displays taller than 1440 pixels the screen is tripled in each dimension; for
			// example, an 800 by 450 screen on a 2160-pixel-high display becomes 2400 by 1350.
			if (Graphics.GraphicsDevice.Adapter.CurrentDisplayMode.Height > 1440)
			{
				Screen.Resize(Screen.Width * 3, Screen.Height * 3);
			}

			Dad.input.Input.Mouse.IsVisible = true;
			// The random source registered as Generic gets a fixed seed of 0.
			DadMath.SetUpRandomWithSeed("Generic", 0);

			DadQuest.src.GameInput.Init();
			Messages.Init();
			TextManager.Init(Language.English);

			DadQuest.src.RenderLayerDefines.Init();

			Inventory.LoadInventoryDefinitions();

			LevelEditor.Init(Assets.GetJSON(JsonEnum.LevelEditorValues));

			SceneManager.GotoScene(new SMLogoScene());

			Audio.MusicVolume = Audio.DEFAULT_MUSIC_VOLUME;
			Audio.SoundVolume = 0.65f;
		}

		protected override void LoadContent()
		{
			base.LoadContent();

			// Load the assets
			for (int i = 0; i < TextureClass.pathArray.Length; i++)
			{
				// Each index is cast to its enum, so the enum's declaration order must match the
				// path array; the enum's name becomes the asset key, and the path is cut at its
				// first dot because content names carry no extension.
				var textureEnum = (TextureEnum)i;
				Assets.AddTexture2D(textureEnum.ToString(), Content.Load<Texture2D>(TextureClass.pathArray[(int)textureEnum].Split('.')[0]));
			}

			for (int i = 0; i < FontClass.pathArray.Length; i++)
			{
				var fontEnum = (FontEnum)i;
				SpriteFont temp = Content.Load<SpriteFont>(FontClass.pathArray[(int)fontEnum].Split('.')[0]);
				Assets.AddSpriteFont(fontEnum.ToString(), temp);
			}

			// Sound effects are loaded only when a sound device exists; otherwise none are
			// registered and audio is turned off.
			if (Win32.GetSoundDevices().Length > 0)
			{
				for (int i = 0; i < SfxClass.pathArray.Length; i++)
				{
					var sfxEnum = (SfxEnum)i;
					Assets.AddSoundEffect(sfxEnum.ToString(), Content.Load<SoundEffect>(SfxClass.pathArray[(int)sfxEnum].Split('.')[0]));
				}
			}
			else
			{
				Audio.Enabled = false;
			}

			for (int i = 0; i < EffectClass.pathArray.Length; i++) {
				var effectEnum = (EffectEnum)i;
				Assets.AddEffect(effectEnum.ToString(), Content.Load<Effect>(EffectClass.pathArray[(int)effectEnum].Split('.')[0]));
			}

			LoadAllJSONAssets();

			PlayerManager.Init();

			DadStats.Init();
			DadQuest.src.player.child.ChildStats.Init();

			// The cursor texture is registered in the texture loop above, so this line must stay
			// after it.
			m_cursorSprite = new Sprite(Assets.GetTexture2D(TextureEnum.CustomCursor));


		}

		public static void LoadAllJSONAssets()
		{
			// Every file under the json folder is stored as raw text keyed by its bare name:
			// Content\Assets\json\levels\Foo.JSON becomes Foo, with the folders and everything
			// from the first dot dropped.
			foreach (string json in Files.GetFileHierarchy("Content\\Assets\\json\\", "*.*"))
			{
				string[] tmp = json.Split('.')[0].Split('\\', '/');
				string name = tmp[tmp.Length -1];
				using (StreamReader reader = new StreamReader(json))
				{
					Assets.AddString(name.ToString(), reader.ReadToEnd());
				}
			}
		}

		public static void ReloadJSONAssets()
		{
		}

		public static object LoadFromJSON(string _fileName, System.Type _type)
		{
			// When the file is missing, this untyped overload logs to the console and returns
			// null, and callers cast the result to _type themselves.
			_fileName = Files.SystemPath(_fileName);
			if (!File.Exists(_fileName))
			{
				Console.WriteLine("Failed to find file " + _fileName);
				return null;
			}

			using (StreamReader reader = File.OpenText(_fileName))
			{
				if (reader == null) { return null; }
				var serializer = new JsonSerializer();
				return serializer.Deserialize(reader, _type);
			}
		}

		public static T LoadFromJSON<T>(string _fileName)
		{
			// A missing file gives default(T), which is null for class types.
			_fileName = Files.SystemPath(_fileName);
			if(!File.Exists(_fileName)) {
				Console.WriteLine("Failed to find file " + _fileName);
				return default(T);
			}
			
			using (StreamReader reader = File.OpenText(_fileName))
			{
				using (JsonReader jsonreader = new JsonTextReader(reader))
				{
					var serializer = new JsonSerializer();
					return serializer.Deserialize<T>(jsonreader);
				}
			}
		}

		public static void SaveToJSON(object _object, string _fileName)
		{
			_fileName = Files.SystemPath(_fileName);
			// FileMode.Create replaces any existing file, and the output is indented.
			using (var stream = File.Open(_fileName, FileMode.Create))
			{
				using (var sw = new StreamWriter(stream))
				{
					using (var writer = new JsonTextWriter(sw))
					{
						writer.Formatting = Formatting.Indented;

						var serializer = new JsonSerializer();
						serializer.Serialize(writer, _object);
					}
				}
			}
		}

		public static T Deserialize<T>(string _jsonString) {
			return JsonConvert.DeserializeObject<T>(_jsonString);
		}

		protected override void UnloadContent()
		{
			base.UnloadContent();
		}

		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// Update the inventory to check for input
			Inventory.Update();

			// Update the toy manager to check for input
			ToyManager.Update();

		}

		protected override void Draw(GameTime gameTime)
		{
			// The cursor is drawn in its own batch after the base draw so it sits over everything,
			// placed at the unscaled mouse position.
			base.Draw(gameTime);

			// Render the custom cursor
			if (CursorVisible)
			{
				m_spriteBatch.Begin(SpriteSortMode.Deferred);
				m_cursorSprite.Offset = Dad.input.Input.Mouse.PositionUnscaled;
				m_cursorSprite.Render(m_spriteBatch);
				m_spriteBatch.End();
			}
        }
        #endregion


        public static void SetCursorSprite(Sprite _sprite) {
			// A null sprite is rejected here because Draw renders m_cursorSprite without checking
			// it.
			if(_sprite == null) {
				throw new System.ArgumentNullException();
			}

			m_cursorSprite = _sprite;
		}

		public void TakeScreenShot() {
			// A new GUID in the name keeps each screenshot file distinct.
			string fileName = string.Format("screenshot_{0}.png", System.Guid.NewGuid());

			using (FileStream s = new FileStream(Files.SystemPath(ScreenShotDirectory + fileName), FileMode.OpenOrCreate)) {
				Screen.ScreenBuffer.SaveAsPng(s, Screen.ScreenBuffer.Width, Screen.ScreenBuffer.Height);
			}
		}

		/// <summary>
		/// Flips fullscreen, stores the new state in Config and writes the config at once, so the
		/// next start opens the same way.
		/// </summary>
		public void ToggleFullscreen() {
			if(!Screen.FullScreen) {
				Screen.ActivateFullscreen();
				Config.StartFullscreen = true;
			}
			else {
				Screen.DeactivateFullscreen();
				Config.StartFullscreen = false;
			}

			SaveConfig();
		}

		public static void SaveConfig() {
			// Save the config
			using (FileStream configFile = File.Open("DadConfig.JSON", FileMode.Create))
			{
				using (StreamWriter configWriter = new StreamWriter(configFile))
				{
					using (JsonWriter writer = new JsonTextWriter(configWriter))
					{
						writer.Formatting = Formatting.Indented;

						var serializer = new JsonSerializer();
						serializer.Serialize(writer, Config);
					}
				}
			}	
		}

		public static DadConfig Config;

		private static Sprite m_cursorSprite;
		private const string ScreenShotDirectory = @"..\..\..\..\..\..\DQArt\ScreenShots\";

		public static bool EAFirstContentLock = true;
		/// <summary>
		/// Off by default; the custom cursor is drawn only while this is true.
		/// </summary>
		public static bool CursorVisible = false;
	}
}
