// Job 15, Options: the music and sound entries turn their volume off and back on, and the last
// entry goes back to the title's game choices.
using System;
using Dad;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class OptionsTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void MusicAndSoundToggleAndTheLastEntryLeadsBackToTheTitle()
        {
            JobPlayer.Load();
            Dad.Audio.MusicVolume = 0.5f;
            Dad.Audio.SoundVolume = 0.65f;
            OptionMenuScene options = new OptionMenuScene();
            SceneManager.GotoScene(options);
            JobPlayer.MouseAway();
            JobPlayer.Hold(0.5f);

            // Fullscreen, music, sound, back: down once to music.
            JobPlayer.Tap(Keys.S);
            JobPlayer.Tap(Keys.Space);
            Assert.Equal(0f, Dad.Audio.MusicVolume);
            JobPlayer.Tap(Keys.Space);
            Assert.Equal(0.5f, Dad.Audio.MusicVolume);

            JobPlayer.Tap(Keys.S);
            JobPlayer.Tap(Keys.Space);
            Assert.Equal(0f, Dad.Audio.SoundVolume);
            JobPlayer.Tap(Keys.Space);
            Assert.Equal(0.6f, Dad.Audio.SoundVolume);

            JobPlayer.Tap(Keys.S);
            JobPlayer.Tap(Keys.Space);
            Assert.True(JobPlayer.Reach(_s => _s is MainMenuScene));
        }
    }
}
