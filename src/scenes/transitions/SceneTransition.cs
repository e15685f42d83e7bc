/*
 * Holds a transition coroutine, so the coroutine can remove its own entry when done.
 */
using System.Collections;

namespace DadQuest.src.scenes.transitions
{
    public class SceneTransition
    {
        public IEnumerator Transition;
    }
}
