namespace Dad
{
    public class Audio
    {
        /// <summary>Stops the music that was not asked to outlive its scene.</summary>
        internal static void SceneEnded()
        {
        }

        /// <summary>Starts delayed sounds and drops finished ones.</summary>
        internal static void Update()
        {
        }
    }
}
