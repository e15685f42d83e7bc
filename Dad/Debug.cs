using System;

namespace Dad
{
    public static class Debug
    {
        /// <summary>When set, components also draw their debug outlines.</summary>
        public static bool DebugDraw { get; set; }

        public static void Log(string _message)
        {
            Console.WriteLine(_message);
        }
    }
}
