// Job 22: key 1 on the title opens the child hold-position editor; the child moved with the arrow
// keys is kept for its frame when the frame changes, and Ctrl+S writes it to
// PlayerChildHoldPositions.json, which reads back the same.
using System.Collections.Generic;
using System.IO;
using Dad;
using DadQuest.src.components;
using DadQuest.src.player;
using DadQuest.src.scenes;
using DadQuest.Tests.Levels;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class HoldPositionEditorTests
    {
        private const string HoldFile = "Content/Assets/json/player/PlayerChildHoldPositions.json";

        [Fact]
        public void AMovedChildIsKeptForItsFrameAndControlSSavesIt()
        {
            LevelTestGame.Load();
            string before = File.ReadAllText(HoldFile);
            int width = Screen.Width, height = Screen.Height;
            try
            {
                SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
                DevInput.Run();
                DevInput.Press(Keys.D1);
                Assert.NotNull(DevInput.RunUntil<ChildHoldPositionEditor>());

                // One pixel a frame on screen, a third of one on the dad's sheet.
                for (int i = 0; i < 9; i++)
                    DevInput.Run(Keys.Right);
                for (int i = 0; i < 6; i++)
                    DevInput.Run(Keys.Up);
                // 2 and back to 1: the frame stays under the idle arm; the charging arm keeps its own (none).
                DevInput.Press(Keys.D2);
                DevInput.Press(Keys.D1);
                DevInput.Press(Keys.D);
                DevInput.Press(Keys.S, Keys.LeftControl);

                var saved = DadGame.LoadFromJSON<Dictionary<PlayerArmState, Dictionary<int, HoldPosition>>>(HoldFile);
                Assert.Equal(new Vector2(3, -2), saved[PlayerArmState.Male_Idle][0].Offset);
                Assert.False(saved[PlayerArmState.Male_Idle].ContainsKey(1));
                Assert.Equal(Vector2.Zero, saved[PlayerArmState.Male_Charging][0].Offset);
            }
            finally
            {
                File.WriteAllText(HoldFile, before);
                SceneManager.GotoScene(new Scene());
                DevInput.Run();
                Screen.ResizeWindow(width, height);
                Screen.BorderLess = false;
            }
        }
    }
}
