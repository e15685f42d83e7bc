/*
 * Supplies iterator routines for a coroutine runner that finish once the player gives the chosen
 * input; each yield of null pauses one step.
 */
namespace DadQuest
{
    using System.Collections;
    using DadQuest.src;

    public class Coroutine : Dad.Coroutine
    {
        public static IEnumerator WaitForGameInput(GameInput.SpecialInput _input)
        {
            // The do-while yields once before its first check, so input is never tested on the
            // step the wait begins.
            do
            {
                yield return null;
            }
            while (!GameInput.GetInput(_input));
        }
        public static IEnumerator WaitForGameInputOrMouseClick(params GameInput.SpecialInput[] _input)
        {
            do
            {
                yield return null;
            }
            while (!GameInput.GetInput(_input) && !Dad.input.Input.Mouse.LeftClicked);
        }

        public static IEnumerator WaitForAnyInput()
        {
            do
            {
                yield return null;
            }
            while (!GameInput.GetInput(GameInput.AllInputs));
        }
    }
}
