// Job 16, Arcade: a seed typed with clicks on the on-screen keyboard (and the keyboard's keys after
// them) is kept as the game's seed, and Done starts the game where the tutorial starts.
using System;
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.menu;
using DadQuest.src.scenes;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class ArcadeTests : IDisposable
    {
        public void Dispose()
        {
            JobPlayer.Leave();
        }

        [Fact]
        public void TheSeedClickedOnTheKeyboardStartsTheGame()
        {
            JobPlayer.Load();
            // What the title's Arcade sign does.
            Flags.Init();
            NewGameMenuScene menu = new NewGameMenuScene(true);
            SceneManager.GotoScene(menu);
            JobPlayer.MouseAway();
            JobPlayer.Hold(1);

            VirtualKeyboard keyboard = menu.GameObjects.OfType<VirtualKeyboard>().Single();
            void Click(string _key) => JobPlayer.Click(keyboard.GetComponents<KeyboardKey>().Single(_k => string.Equals(_k.Text, _key, StringComparison.OrdinalIgnoreCase)).Bounds.Center.ToVector2());
            foreach (string key in new[] { "D", "A", "D", "Aa", "J" })
                Click(key);
            // The field keeps the focus, so the keyboard's keys type on after the clicks.
            JobPlayer.Tap(Microsoft.Xna.Framework.Input.Keys.K);
            Click("Done");

            Assert.Equal("DADjk", Flags.GetString(FlagType.Seed));
            Assert.True(JobPlayer.Reach(_s => _s is LevelScene));
            Assert.NotNull(JobPlayer.Level.FindGameObjectWithTag("TutorialStart"));
        }
    }
}
