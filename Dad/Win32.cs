using System;
using Microsoft.Xna.Framework.Audio;

namespace Dad
{
    public static class Win32
    {
        /// <summary>The sound output that can be opened, or none where there is none.</summary>
        public static string[] GetSoundDevices()
        {
            try
            {
                SoundEffect.MasterVolume = SoundEffect.MasterVolume;
                return new[] { "default" };
            }
            catch (Exception)
            {
                return new string[0];
            }
        }
    }
}
