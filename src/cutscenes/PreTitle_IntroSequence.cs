/*
 * Image sequence shown on black before the title. When it ends, it stops its coroutines and fades
 * to white into the main menu in its Start state.
 */
using Microsoft.Xna.Framework;
using Dad;

using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.scenes;

namespace DadQuest.src.cutscenes
{
    public class PreTitle_IntroSequence : ImageSequence
    {
        public PreTitle_IntroSequence(JsonEnum _sequence) : base(_sequence, Color.Black)
        {
        }

        protected override void End()
        {
            GoToMainMenu();
        }

        private void GoToMainMenu()
        {
            StopAllCoroutines();
            SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.Start), TransitionEffect.FadeToWhite, 1.5f, false);
        }
    }
}
