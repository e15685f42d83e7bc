namespace Dad
{
    /// <summary>
    /// Runs the current scene. GotoScene takes effect between frames: the old scene ends, then the
    /// new one is initialised, before the next update.
    /// </summary>
    public class SceneManager
    {
        private static Scene s_nextScene;

        public static Scene CurrentScene { get; private set; }
        public static bool SceneSwitchedThisFrame { get; private set; }

        public static void GotoScene(Scene _scene)
        {
            s_nextScene = _scene;
        }

        /// <summary>Switches to the scene asked for, if any. Called once at the start of a frame.</summary>
        public static void SwitchScene()
        {
            SceneSwitchedThisFrame = false;
            if (s_nextScene == null)
                return;

            Scene next = s_nextScene;
            s_nextScene = null;
            if (CurrentScene != null)
            {
                CurrentScene.End();
                CurrentScene.ApplyChanges();
                Audio.SceneEnded();
            }
            PoolManager.SceneEnded();
            CurrentScene = next;
            SceneSwitchedThisFrame = true;
            // A slow-motion (the dad's death) lasts until the next scene.
            Time.TimeScale = 1f;
            next.Init();
            next.PostInit();
        }
    }
}
