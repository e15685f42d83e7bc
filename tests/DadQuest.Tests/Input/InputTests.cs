/*
 * Tests per-frame key edges and named game actions. Each frame loads a fixed keyboard state into
 * the shared Input.Keyboard and then runs one engine frame. Pressed and Released compare that
 * state with the frame before, and Check reads the current frame alone.
 */
using Dad;
using Dad.input;
using DadQuest.src;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Input
{
    public class InputTests
    {
        private const float Frame = 1f / 60f;

        /// <summary>
        /// The state is set before the frame runs, so the engine's update sees it as this frame's
        /// keyboard.
        /// </summary>
        private static void RunFrame(params Keys[] _held)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
            DadEngine.RunFrame(Frame, false);
        }

        [Fact]
        public void KeyCountsAsPressedForOneFrameThenHeldThenReleased()
        {
            // An empty frame comes first, so Space is compared against a frame where nothing was
            // held, whatever an earlier test left in the shared keyboard.
            RunFrame();
            RunFrame(Keys.Space);
            Assert.True(Dad.input.Input.Keyboard.Pressed(Keys.Space));
            Assert.True(Dad.input.Input.Keyboard.Check(Keys.Space));

            // On the second frame with Space held, the key counts as held but no longer as
            // pressed.
            RunFrame(Keys.Space);
            Assert.False(Dad.input.Input.Keyboard.Pressed(Keys.Space));
            Assert.True(Dad.input.Input.Keyboard.Check(Keys.Space));
            Assert.False(Dad.input.Input.Keyboard.Released(Keys.Space));

            RunFrame();
            Assert.False(Dad.input.Input.Keyboard.Check(Keys.Space));
            Assert.True(Dad.input.Input.Keyboard.Released(Keys.Space));
        }

        [Fact]
        public void GameActionsAreAskedForByTheirRegisteredNames()
        {
            // Registers the named actions before any frame reads them.
            GameInput.Init();
            RunFrame();
            RunFrame(Keys.Space);
            Assert.True(GameInput.GetInput(GameInput.SpecialInput.JumpPressed));
            // With several actions, the call is true when any of them holds: Space counts as
            // Confirm here but not as Back.
            Assert.True(GameInput.GetInput(GameInput.SpecialInput.BackPressed, GameInput.SpecialInput.ConfirmPressed));
            Assert.False(GameInput.GetInput(GameInput.SpecialInput.BackPressed));

            RunFrame(Keys.Space);
            // On the second frame of Space, the press edge is gone and only the held action
            // reports.
            Assert.False(GameInput.GetInput(GameInput.SpecialInput.JumpPressed));
            Assert.True(GameInput.GetInput(GameInput.SpecialInput.JumpHeld));
        }
    }
}
