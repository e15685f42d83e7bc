/*
 * Shows a centred logo that fades in, is held, fades out and then hands over to the main menu. The
 * fades are chained through tween OnEnd handlers, and Update copies the tween value into the
 * logo's alpha each frame. A confirm press during a running fade stops it and goes straight to the
 * title.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad;
using Dad.components;
using Dad.tween;

namespace DadQuest.src.scenes
{
	public class SMLogoScene : DQScene
	{
		private Sprite m_logoSprite;
		private TweenInstance<float> m_fadeTween;

		public SMLogoScene()
		{
			GameObject logoGO = new GameObject();
			m_logoSprite = new Sprite(Assets.GetTexture2D(TextureEnum.SMLogo));
			// Alpha 0, so the logo starts invisible.
			m_logoSprite.Color = new Color(Color.White, 0);
			m_logoSprite.CenterOrigin();
			logoGO.AddComponent(m_logoSprite);
			AddGameObject(logoGO, Screen.Dimensions / 2);
		}

		public override void Init()
		{
			base.Init();
			((Game)DadEngine.Instance).IsMouseVisible = false;
			DadGame.CursorVisible = false;
			FadeInLogo();
		}

		public override void Update()
		{
			base.Update();

			if (m_fadeTween != null)
			{
				// The tween value, from 0 to 255, becomes the logo's alpha.
				m_logoSprite.Color = new Color(Color.White, (int)m_fadeTween.Value);
				if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed) && m_fadeTween.Running)
				{
					Tween.StopFloat(m_fadeTween);
					GoToTitle(1f);
				}
			}
		}

		private void FadeInComplete(object sender, EventArgs e)
		{
			// The second tween runs the alpha from 255 back to 0.
			m_fadeTween = new TweenInstance<float>(255, 0, 0.95f, Ease.Linear);
			m_fadeTween.OnEnd += FadeOutComplete;
			Tween.StartFloat(m_fadeTween, 1.7f);
		}

		private void FadeOutComplete(object sender, EventArgs e)
		{
			GoToTitle(1.5f);
		}

		private void FadeInLogo()
		{
			m_fadeTween = new TweenInstance<float>(0, 255, 0.95f, Ease.Linear);
			m_fadeTween.OnEnd += FadeInComplete;
			Tween.StartFloat(m_fadeTween, 0.75f);
		}

		private void GoToTitle(float _transitionTime)
		{
			// Transitions only while this scene is still current, so a late callback after another
			// scene has taken over does not start a second transition.
			if (Dad.SceneManager.CurrentScene == this)
			{
				SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.Start), TransitionEffect.FadeToWhite, _transitionTime, false);
			}
		}
	}
}
