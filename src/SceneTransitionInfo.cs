/*
 * Pairs a Left and a Right TransitionInfo, each of which carries only a scene name.
 */
namespace DadQuest.src
{
    public class SceneTransitionInfo
    {
        public TransitionInfo Left;
        public TransitionInfo Right;
    }

    public class TransitionInfo
    {
        public string SceneName;
    }
}
