// The parts the menus are built from: a text field takes typing only while in focus, and a menu's
// state machine moves each element to its place for the state entered.
using Dad;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Screens
{
    public class MenuPartsTests
    {
        private const float Frame = 1f / 60f;

        /// <summary>
        /// The field's object is never added to a scene, so the engine frame does not update it;
        /// the test updates it here, after the new key state is set.
        /// </summary>
        private static void RunFrame(TextField _field, params Keys[] _held)
        {
            Dad.input.Input.Keyboard.SetState(new KeyboardState(_held));
            DadEngine.RunFrame(Frame, false);
            _field.Update();
        }

        [Fact]
        public void TextFieldTypesOnlyInFocusUpToItsLengthAndConfirmsOnEnter()
        {
            // An empty scene, so no other scene's field takes the keys.
            Dad.SceneManager.GotoScene(new Scene());
            TextField field = new TextField(null, "ab", Color.Black);
            new GameObject().AddComponent(field);
            string changed = null;
            string confirmed = null;
            field.TextChanged = _text => changed = _text;
            field.EntryConfirmed = _text => confirmed = _text;

            // Out of focus, C changes nothing; each key frame follows one with no keys held, so
            // every key goes down anew in its own frame.
            RunFrame(field);
            RunFrame(field, Keys.C);
            Assert.Equal("ab", field.Text);

            field.InFocus = true;
            RunFrame(field);
            // Shift with C appends a capital C, and TextChanged gets the whole new text.
            RunFrame(field, Keys.LeftShift, Keys.C);
            Assert.Equal("abC", field.Text);
            Assert.Equal("abC", changed);

            RunFrame(field);
            RunFrame(field, Keys.Back);
            Assert.Equal("ab", field.Text);

            // With the limit at the current length of 2, D adds nothing.
            field.MaxLength = 2;
            RunFrame(field);
            RunFrame(field, Keys.D);
            Assert.Equal("ab", field.Text);

            RunFrame(field);
            // Enter hands the current text to EntryConfirmed.
            RunFrame(field, Keys.Enter);
            Assert.Equal("ab", confirmed);
        }

        [Fact]
        public void StateMachineMovesElementsToTheirPlaceForTheStateEntered()
        {
            MenuStateMachine machine = new MenuStateMachine(0);
            GameObject moved = new GameObject();
            GameObject placedElsewhere = new GameObject(new Vector2(5, 5));
            // The moved object has a place in states 1 and 2, placedElsewhere only in state 2, so
            // entering state 1 leaves the latter at (5, 5).
            machine.AddElement(moved, 1, new Vector2(100, 0), 0.5f);
            machine.AddElement(moved, 2, new Vector2(0, 100), 0.5f);
            machine.AddElement(placedElsewhere, 2, Vector2.Zero, 0.5f);

            machine.GoToState(1);
            Assert.Equal(1, machine.CurrentState);
            // 15 frames at 1/60 s is 0.25 s, so the move toward x = 100 is under way but not
            // finished.
            for (int i = 0; i < 15; i++)
                DadEngine.RunFrame(Frame, false);
            Assert.InRange(moved.Position.X, 1f, 99f);
            Assert.Equal(new Vector2(5, 5), placedElsewhere.Position);

            // Entering another state mid-move replaces the move: the element heads for its new place.
            machine.GoToState(2);
            // 40 frames, about 0.67 s, is long enough for both moves toward state 2's places to
            // end.
            for (int i = 0; i < 40; i++)
                DadEngine.RunFrame(Frame, false);
            Assert.Equal(new Vector2(0, 100), moved.Position);
            Assert.Equal(Vector2.Zero, placedElsewhere.Position);
            Assert.True(machine.GetCurrentTween(moved).Complete);
        }
    }
}
