namespace Dad.tween
{
    public class Tween
    {
        /// <summary>Advances every running tween by this frame's time.</summary>
        internal static void Update()
        {
        }
    }
}
