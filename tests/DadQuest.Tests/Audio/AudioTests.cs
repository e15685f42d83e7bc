/*
 * Checks the engine's audio wrapper: a playing sound's volume is its own volume times the global
 * sound volume and follows changes to either, music follows the separate music volume, and with
 * audio disabled each call still returns an object with no instance behind it.
 */
using Dad;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace DadQuest.Tests.Audio
{
    public class AudioTests
    {
        private const string Beep = "test_beep";

        private static void LoadBeep()
        {
            // Adds the beep only when it isn't loaded yet, so a second test doesn't register it
            // twice.
            if (!Assets.HasSoundEffect(Beep))
                Assets.AddSoundEffect(Beep, new SoundEffect(new byte[4410], 22050, AudioChannels.Mono));
        }

        [Fact]
        public void SoundVolumeScalesPlayingSoundsAndMusicVolumeScalesMusic()
        {
            LoadBeep();
            Dad.Audio.Enabled = true;
            Dad.Audio.SoundVolume = 0.5f;
            Dad.Audio.MusicVolume = 1f;
            Sound sound = Dad.Audio.PlaySound(Beep, 0.8f, 0f, -1);
            Music music = Dad.Audio.PlayMusic(Beep, 0.8f, 0f, -1);
            try
            {
                // 0.8 times SoundVolume 0.5 gives 0.4, compared to four decimal places.
                Assert.Equal(0.4f, sound.Instance.Volume, 4);

                // Changing the global volume rescales the sound already playing to 0.8 × 0.25 =
                // 0.2, while the music stays 0.8 × MusicVolume 1.
                Dad.Audio.SoundVolume = 0.25f;
                Assert.Equal(0.2f, sound.Instance.Volume, 4);
                Assert.Equal(0.8f, music.Instance.Volume, 4);

                sound.MultiplyVolume(0.5f);
                // MultiplyVolume scales the sound's own volume on top: 0.8 × 0.5 × 0.25 = 0.1.
                Assert.Equal(0.1f, sound.Instance.Volume, 4);
            }
            finally
            {
                Dad.Audio.StopSound(sound);
                Dad.Audio.StopAllMusic();
                Dad.Audio.SoundVolume = 1f;
            }
            // Once StopAllMusic has run, the music object has dropped its instance.
            Assert.Null(music.Instance);
        }

        [Fact]
        public void WithAudioDisabledCallsReturnSilentInstancesAndDoNothing()
        {
            LoadBeep();
            Dad.Audio.Enabled = false;
            try
            {
                Sound sound = Dad.Audio.PlaySound(Beep, 1f, 0.1f, -1);
                Music music = Dad.Audio.PlayMusic(Beep, 0.5f);
                Assert.Null(sound.Instance);
                Assert.Null(music.Instance);
                Assert.Equal(Beep, music.Name);

                music.Volume = 0.25f;
                music.MultiplyVolume(2f);
                // With no instance the volume is still kept as a number: 0.25 × 2 = 0.5.
                Assert.Equal(0.5f, music.Volume);
                Dad.Audio.StopSound(sound);
                Dad.Audio.StopMusic(music);
                Dad.Audio.StopAllMusic();
                DadEngine.RunFrame(0.2f, false);
            }
            finally
            {
                Dad.Audio.Enabled = true;
            }
            Assert.Null(Dad.Audio.PlaySound("not_loaded").Instance);
        }
    }
}
