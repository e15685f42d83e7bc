// A fullscreen conversation darkens the screen behind its box while it runs, and ends with the
// tint gone.
using System.Linq;
using Dad;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Screens
{
    public class TextSequenceTests
    {
        private const float Frame = 1f / 60f;

        private static void RunFrame(params Keys[] _held)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
            DadEngine.RunFrame(Frame, false);
        }

        [Fact]
        public void FullscreenConversationTintsTheScreenAndEndsWithTheTintGone()
        {
            GameStart.Start();
            Flags.Init();
            Scene scene = new Scene();
            Dad.SceneManager.GotoScene(scene);
            RunFrame();

            BasicTextSequence sequence = new BasicTextSequence(ConversationTextEnum.BOOK_TestBook, TextSequenceType.Fullscreen, TextSequencePriorityType.Passive, true);
            Sequence.Start(sequence);
            bool tinted = false;
            // Interact turns the pages; the passive sequence also moves on by itself.
            for (int i = 0; i < 1200 && !sequence.Complete; i++)
            {
                RunFrame(i % 2 == 0 ? Keys.E : Keys.None);
                tinted |= scene.GetInstance("fullscreenTint") != null;
            }

            Assert.True(tinted);
            Assert.True(sequence.Complete);
            Assert.Null(scene.GetInstance("fullscreenTint"));
            // The sequence keeps watching for a scene change; it is not wanted by later tests.
            Sequence.StopAll();
            Dad.SceneManager.GotoScene(new Scene());
            RunFrame();
        }
    }
}
