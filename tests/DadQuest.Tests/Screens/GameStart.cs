// Starts the game's data on the tests' one engine as DadGame does: its textures, fonts and effects
// under their enum names, its JSON by bare file name, and the managers DadGame sets up before the
// first scene (sounds are left out, as on a machine with no sound device).
using DadQuest.src;
using DadQuest.src.inventory;
using DadQuest.src.player;
using DadQuest.src.player.child;
using DadQuest.Tests.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.Tests.Screens
{
    internal static class GameStart
    {
        private static bool s_started;

        public static void Start()
        {
            if (s_started)
                return;
            s_started = true;

            ContentManager content = new ContentManager(TestGraphics.Services, "Content");
            for (int i = 0; i < TextureClass.pathArray.Length; i++)
                Dad.Assets.AddTexture2D(((TextureEnum)i).ToString(), content.Load<Texture2D>(TextureClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < FontClass.pathArray.Length; i++)
                Dad.Assets.AddSpriteFont(((FontEnum)i).ToString(), content.Load<SpriteFont>(FontClass.pathArray[i].Split('.')[0]));
            for (int i = 0; i < EffectClass.pathArray.Length; i++)
                Dad.Assets.AddEffect(((EffectEnum)i).ToString(), content.Load<Effect>(EffectClass.pathArray[i].Split('.')[0]));

            DadGame.LoadAllJSONAssets();
            PlayerManager.Init();
            DadStats.Init();
            ChildStats.Init();

            GameInput.Init();
            Messages.Init();
            TextManager.Init(Language.English);
            RenderLayerDefines.Init();
            Inventory.LoadInventoryDefinitions();
        }
    }
}
