// EarlyAccessEndScene: the end of the content the early-access build holds, shown in place of
// what lies past the library's top door.
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    /// <summary>
    /// Thanks the player on white, then returns to the title on confirm (once the text has faded
    /// in) or after a while.
    /// </summary>
    public class EarlyAccessEndScene : DQScene
    {
        private const float FadeTime = 1.5f;
        private const float ShowTime = 10f;

        private readonly TextBox m_message;
        private TweenInstance<float> m_fadeTween;
        private float m_time;
        private bool m_leaving;

        public EarlyAccessEndScene()
        {
            GameObject message = new GameObject("earlyAccessMessage");
            message.RenderSetting.Type = RenderSettingType.Screen;
            m_message = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold),
                "Thank you for playing!\nThis is as far as the Early Access goes.\nMore is on the way.", Color.Black);
            m_message.Size = Screen.Dimensions;
            m_message.Alignment = Alignment.Center;
            m_message.Alpha = 0f;
            message.AddComponent(m_message);
            AddGameObject(message, Vector2.Zero);
        }

        public override void Init()
        {
            base.Init();
            Screen.BackColor = Color.White;
            DadGame.CursorVisible = false;
            Pause.Set(false);

            m_fadeTween = new TweenInstance<float>(0f, 1f, FadeTime);
            Tween.StartFloat(m_fadeTween);
        }

        public override void Update()
        {
            base.Update();
            m_time += Time.DeltaTime;
            m_message.Alpha = m_fadeTween.Value;

            if (!m_leaving && (m_time >= ShowTime || (m_fadeTween.Complete && GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))))
            {
                m_leaving = true;
                Audio.MainMusic = null;
                Dad.Audio.StopAllMusic();
                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.Start), TransitionEffect.FadeToWhite, 1.5f, false);
            }
        }
    }
}
