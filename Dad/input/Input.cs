namespace Dad.input
{
    public static class Input
    {
        /// <summary>Reads the keyboard, mouse and game pads once for this frame.</summary>
        internal static void Update(bool _windowActive)
        {
        }
    }
}
