// LevelTestGame: readies the game on the tests' one engine as DadGame's Initialize and
// LoadContent do (assets from Content/, JSON, input, text, stats), once, for the level tests.
using System.IO;
using Dad;
using DadQuest.Data;
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.leveleditor;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.Tests.Levels
{
    internal static class LevelTestGame
    {
        /// <summary>
        /// This flag makes every call after the first return at once, so each level test can call
        /// Load without reloading assets.
        /// </summary>
        private static bool s_loaded;

        public static void Load()
        {
            if (s_loaded)
                return;
            // The flag is set before any loading starts, so a call that fails partway is not
            // retried by a later call.
            s_loaded = true;

            ContentManager content = new ContentManager(TestGraphics.Services, "Content");
            // Each path's index is cast to its enum, so an asset's name is the enum member at its
            // place in the array. Splitting on '.' drops the extension, because ContentManager
            // loads by asset name; for example, "x.png" loads as "x".
            for (int i = 0; i < TextureClass.pathArray.Length; i++)
                Dad.Assets.AddTexture2D(((TextureEnum)i).ToString(), content.Load<Texture2D>(TextureClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < FontClass.pathArray.Length; i++)
                Dad.Assets.AddSpriteFont(((FontEnum)i).ToString(), content.Load<SpriteFont>(FontClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < SfxClass.pathArray.Length; i++)
                Dad.Assets.AddSoundEffect(((SfxEnum)i).ToString(), content.Load<SoundEffect>(SfxClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < EffectClass.pathArray.Length; i++)
                Dad.Assets.AddEffect(((EffectEnum)i).ToString(), content.Load<Effect>(EffectClass.pathArray[i].Split('.')[0]));
            DadGame.LoadAllJSONAssets();

            GameInput.Init();
            Messages.Init();
            TextManager.Init(Language.English);
            RenderLayerDefines.Init();
            Inventory.LoadInventoryDefinitions();
            // The editor values are read straight from the JSON file under Content.
            LevelEditor.Init(File.ReadAllText("Content/Assets/json/leveleditor/LevelEditorValues.JSON"));

            // The player, dad and child stats are set up last, after all the assets, text and
            // definitions above have been loaded.
            PlayerManager.Init();
            DadStats.Init();
            ChildStats.Init();
        }
    }
}
