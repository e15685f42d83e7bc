// DeathScene: the screen shown after the dad dies, leading back into the game or to the title.
using System.IO;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    /// <summary>
    /// Fades the death message in on black. After a few seconds, or on confirm once it has shown,
    /// a normal death continues from the last save (the title if there is none), and a death that
    /// ends the game returns to the title.
    /// </summary>
    public class DeathScene : DQScene
    {
        private const float FadeTime = 1f;
        private const float ShowTime = 3f;

        private readonly DeathType m_deathType;
        private readonly TextBox m_message;
        private TweenInstance<float> m_fadeTween;
        private float m_time;
        private bool m_leaving;

        public DeathScene(DeathType _deathType)
        {
            m_deathType = _deathType;

            GameObject message = new GameObject("deathMessage");
            message.RenderSetting.Type = RenderSettingType.Screen;
            m_message = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "You Died", Color.White);
            m_message.Size = Screen.Dimensions;
            m_message.Alignment = Alignment.Center;
            m_message.Scale = Vector2.One * 2;
            m_message.Alpha = 0f;
            message.AddComponent(m_message);
            AddGameObject(message, Vector2.Zero);
        }

        public override void Init()
        {
            base.Init();
            Screen.BackColor = Color.Black;
            DadGame.CursorVisible = false;
            Pause.Set(false);
            Audio.MainMusic = null;
            Dad.Audio.StopAllMusic();

            m_fadeTween = new TweenInstance<float>(0f, 1f, FadeTime);
            Tween.StartFloat(m_fadeTween);
        }

        public override void Update()
        {
            base.Update();
            m_time += Time.DeltaTime;
            m_message.Alpha = m_fadeTween.Value;

            if (m_time >= ShowTime || (m_fadeTween.Complete && GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)))
            {
                Leave();
            }
        }

        private void Leave()
        {
            if (m_leaving)
                return;
            m_leaving = true;

            if (m_deathType == DeathType.Normal && File.Exists("DadSave.JSON"))
            {
                Flags.Init();
                LevelGeneration.Continue();
            }
            else
            {
                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.Start), TransitionEffect.FadeToWhite, 1.5f, false);
            }
        }
    }
}
