/*
 * Shows a centred image on black and fades it in by tween, holds it, fades it out, and then moves
 * to the main menu. Init starts a coroutine whose zero-length 0 to 255 tween triggers, on ending,
 * a 0.95-second fade back to 0 after a 1.7-second delay. The end of that fade goes to the title,
 * Update copies the tween's value into the sprite's alpha each frame, and pressing confirm cuts
 * the sequence short.
 */
using System.Collections.Generic;
using DadQuest.src.components;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using Dad;

namespace DadQuest.src.scenes
{
  public class GameOverJokeScene : Scene
  {
    Dad.components.Sprite m_logoSprite;
    Dad.tween.TweenInstance<float> m_fadeTween;

    public GameOverJokeScene()
    {
      GameObject logo = new GameObject();
      m_logoSprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.GameOverJoke), new Rectangle());
      // Alpha 0 keeps the image invisible until the first tween drives it.
      m_logoSprite.Color = new Color(Color.White, 0);
      m_logoSprite.CenterOrigin();
      logo.AddComponent(m_logoSprite);
      AddGameObject(logo, Screen.Dimensions/2);

      Screen.BackColor = Color.Black;
    }

    public override void Init()
    {
      base.Init();
      Coroutine.Start(FadeIn());
    }
    public override void Update()
    {
      base.Update();

      if (m_fadeTween != null)
      {
        // The tween's float is truncated to an int and used as alpha on the 0 to 255 scale.
        m_logoSprite.Color = new Color(Color.White, (int)m_fadeTween.Value);
      }

      if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
      {
        Dad.tween.Tween.StopFloat(m_fadeTween);
        // Skipping uses a longer 1.5-second transition than the 0.5 seconds used when the fade
        // ends on its own.
        GoToTitle(1.5f);
      }
    }

    private void FadeInComplete(object sender, System.EventArgs e)
    {
      m_fadeTween = new Dad.tween.TweenInstance<float>(255, 0, 0.95f, Dad.tween.Ease.Linear, null);
      m_fadeTween.OnEnd += FadeOutComplete;
      Dad.tween.Tween.StartFloat(m_fadeTween, 1.7f);
    }

    private void FadeOutComplete(object sender, System.EventArgs e)
    {
      GoToTitle(0.5f);
    }

    private System.Collections.IEnumerator FadeIn()
    {
      yield return Coroutine.Wait(0f);
      // Its zero duration makes the image jump straight to full opacity, so the only visible
      // animation is the later fade-out.
      m_fadeTween = new Dad.tween.TweenInstance<float>(0f, 255, 0.0f, Dad.tween.Ease.Linear, null);
      m_fadeTween.OnEnd += FadeInComplete;
      Dad.tween.Tween.StartFloat(m_fadeTween, 0f);
    }

    private void GoToTitle(float _transitionTime)
    {
      Audio.StopAllMusic();

      SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.Start),
                                           TransitionEffect.FadeToWhite,
                                           _transitionTime,
                                           false);
    }
  }
}
