// MainMenuScene's other half: the title, the dad, the press-start sign, the sign post of game
// choices, and the state changes that move them.
using System.IO;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.menu;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    public partial class MainMenuScene
    {
        private const string SaveFile = "DadSave.JSON";

        private GameObject m_startSign;

        /// <summary>
        /// Where an element stands in each state: in Start everything waits off screen; in Opening
        /// the title is centred over the press-start sign with the dad beside it; in game selection
        /// (and options) the title and dad step left for the sign post, which slides in from the
        /// right.
        /// </summary>
        private void AddElement(GameObject _element, Vector2 _start, Vector2 _opening, Vector2 _selection)
        {
            m_menuControl.AddElement(_element, (int)MenuState.Start, _start);
            m_menuControl.AddElement(_element, (int)MenuState.Opening, _opening, 0.6f, TweenFunction.EaseOutBack);
            m_menuControl.AddElement(_element, (int)MenuState.GameSelection, _selection, 0.4f);
            m_menuControl.AddElement(_element, (int)MenuState.Options, _selection, 0.4f);

            // The scene opens with every element already in the place of its starting state.
            switch ((MenuState)m_menuControl.CurrentState)
            {
                case MenuState.Start:
                    _element.Position = _start;
                    break;
                case MenuState.Opening:
                    _element.Position = _opening;
                    break;
                default:
                    _element.Position = _selection;
                    break;
            }
        }

        private void CreateTitle()
        {
            m_title = new GameObject("title");
            Sprite titleSprite = new Sprite(Assets.GetTexture2D(TextureEnum.DQLogo_Large));
            titleSprite.CenterOrigin();
            m_title.AddComponent(titleSprite);
            m_title.RenderLayer = -2;
            AddGameObject(m_title);

            AddElement(m_title,
                new Vector2(Screen.Width / 2, -Screen.Height / 3),
                new Vector2(Screen.Width / 2, Screen.Height / 3),
                new Vector2(Screen.Width * 0.35f, Screen.Height / 4));
        }

        private void CreateDad()
        {
            m_dad = new GameObject("dad");
            Sprite dadSprite = new Sprite(Assets.GetTexture2D(TextureEnum.DadWithChild));
            // Stands on its feet, so it rocks about them.
            dadSprite.Origin = new Vector2(dadSprite.Width / 2, dadSprite.Height);
            m_dad.AddComponent(dadSprite);
            m_dad.RenderLayer = -1;
            AddGameObject(m_dad);

            AddElement(m_dad,
                new Vector2(-Screen.Width / 4, Screen.Height),
                new Vector2(Screen.Width * 0.2f, Screen.Height),
                new Vector2(Screen.Width * 0.35f, Screen.Height));

            // Dust blows along the ground in front of the dad.
            CreateParticles();
        }

        private void CreateStartSign()
        {
            m_startSign = new GameObject("startSign");
            Sprite signSprite = new Sprite(Assets.GetTexture2D(TextureEnum.MainMenu_Desert_PressStart));
            signSprite.CenterOrigin();
            m_startSign.AddComponent(signSprite);
            AddGameObject(m_startSign);

            AddElement(m_startSign,
                new Vector2(Screen.Width / 2, Screen.Height + 100),
                new Vector2(Screen.Width / 2, Screen.Height * 0.75f),
                new Vector2(Screen.Width / 2, Screen.Height + 100));
        }

        /// <summary>
        /// The sign post of game choices, top to bottom: New Game, Continue (when there is a save),
        /// Arcade, Options, Level Editor and Scene Editor, each wired to its handler.
        /// </summary>
        private void CreateMenuStack()
        {
            mainSignPost = new MainMenuSignPost();
            mainSignPost.AddSign(CreateSign(TextureEnum.MainMenu_Sign_0, TextureEnum.MainMenu_Text_NewGame), NewGame);
            // Loading needs a save to load (Flags.Load), so Continue is only offered when there is one.
            if (File.Exists(SaveFile))
            {
                mainSignPost.AddSign(CreateSign(TextureEnum.MainMenu_Sign_1, TextureEnum.MainMenu_Text_Continue), LoadGame);
            }
            mainSignPost.AddSign(CreateSign(TextureEnum.MainMenu_Sign_2, TextureEnum.MainMenu_Text_Arcade), Arcade);
            mainSignPost.AddSign(CreateSign(TextureEnum.MainMenu_Sign_0, TextureEnum.MainMenu_Text_Options), Options);
            mainSignPost.AddSign(CreateSign(TextureEnum.MainMenu_Sign_1, TextureEnum.MainMenu_Text_LevelEditor), LevelEditor);

            // No text art exists for the scene editor, so its sign is labelled with the font.
            MainMenuSign sceneEditorSign = new MainMenuSign(Assets.GetTexture2D(TextureEnum.MainMenu_Sign_2), null);
            TextBox label = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "Scene Editor", Color.Black);
            label.Size = sceneEditorSign.SignSprite.Size;
            label.Offset = -label.Size / 2 + new Vector2(0, -4);
            label.Alignment = Alignment.Center;
            sceneEditorSign.AddComponent(label);
            mainSignPost.AddSign(sceneEditorSign, SceneEditor);

            AddGameObject(mainSignPost);

            AddElement(mainSignPost,
                new Vector2(Screen.Width + 100, 24),
                new Vector2(Screen.Width + 100, 24),
                new Vector2(Screen.Width * 0.75f, 24));
        }

        private static MainMenuSign CreateSign(TextureEnum _sign, TextureEnum _text)
        {
            return new MainMenuSign(Assets.GetTexture2D(_sign), Assets.GetTexture2D(_text));
        }

        /// <summary>
        /// Moves every element to its place for the state; the sign post takes input only in game
        /// selection, and the dad straightens up before he rocks again.
        /// </summary>
        private void GoToState(MenuState _state)
        {
            m_menuControl.GoToState((int)_state);
            mainSignPost.InputEnabled = _state == MenuState.GameSelection;

            Sprite dadSprite = m_dad.GetComponent<Sprite>();
            m_dadRotateTween = new TweenInstance<float>(dadSprite.Rotation, 0f, 0.3f, Ease.QuadOut);
            Tween.StartFloat(m_dadRotateTween);

            if (_state == MenuState.GameSelection)
            {
                Audio.PlaySound(DadQuest.Data.SfxEnum.UI_Confirm, 0.35f);
            }
        }
    }
}
