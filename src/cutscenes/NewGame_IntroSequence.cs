/*
 * Image sequence on a black background. When it ends, the next step depends on the timing asset it
 * was built with. Timing 0 fades to the new-game menu, and timing 1 fades to white into the
 * Tutorial region at the TutorialStart tag. Any other value does nothing.
 */
using Microsoft.Xna.Framework;
using Dad;

using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.scenes;

namespace DadQuest.src.cutscenes
{
    public class NewGame_IntroSequence : ImageSequence
    {
        public NewGame_IntroSequence(JsonEnum _sequence) : base(_sequence, Color.Black)
        {
        }

        protected override void End()
        {
            switch (m_sequenceTiming)
            {
                case JsonEnum.NewGameIntroTiming_0:
                    SceneManager.GotoSceneTransition(new NewGameMenuScene(false), TransitionEffect.FadeToBlack, 1.0f);
                    break;
                case JsonEnum.NewGameIntroTiming_1:
                    DadQuest.src.levelgeneration.LevelManager.GotoLevelRegionTransitionWithTag(DadQuest.src.levelgeneration.RegionEnum.Tutorial, "TutorialStart", TransitionEffect.FadeToWhite, 2.0f, false);
                    break;
            }
        }
    }
}
