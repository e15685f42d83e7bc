/*
 * Tests two engine components, stepped by DadEngine.RunFrame in fixed frames: a StateMachine that
 * switches between states, and Timer callbacks for a repeating timer and a one-shot timer. Each
 * test first uses InScene to put its component on an object in a fresh, current scene, so each
 * later frame updates that component.
 */
using System.Collections.Generic;
using Dad;
using Dad.components;
using Xunit;

namespace DadQuest.Tests.Physics
{
    public class StateTimerTests
    {
        /// <summary>
        /// Timer periods of 0.25 s are exactly two of these 0.125 s frames. Both values are exact
        /// binary fractions, so the elapsed time adds up with no rounding.
        /// </summary>
        private const float Frame = 0.125f;

        /// <summary>
        /// Writes "name.Call" into the shared log for each call. CheckStateChange returns Next, so
        /// setting Next asks the machine to switch to that state.
        /// </summary>
        private class LoggingState : State
        {
            private readonly string m_name;
            private readonly List<string> m_log;
            public State Next;

            public LoggingState(string _name, List<string> _log)
            {
                m_name = _name;
                m_log = _log;
            }

            public override void Enter() { m_log.Add(m_name + ".Enter"); }
            public override void Exit() { m_log.Add(m_name + ".Exit"); }
            public override void Update() { m_log.Add(m_name + ".Update"); }
            public override State CheckStateChange() { return Next; }
        }

        private static GameObject InScene(Component _component)
        {
            // The frame makes the new scene current before the object is added to
            // SceneManager.CurrentScene.
            SceneManager.GotoScene(new Scene());
            DadEngine.RunFrame(Frame, false);
            GameObject gameObject = new GameObject();
            gameObject.AddComponent(_component);
            SceneManager.CurrentScene.AddGameObject(gameObject);
            return gameObject;
        }

        [Fact]
        public void AStateMachineExitsThenEntersOnAChangeAndKeepsThePreviousState()
        {
            List<string> log = new List<string>();
            LoggingState idle = new LoggingState("idle", log);
            LoggingState run = new LoggingState("run", log);
            StateMachine machine = new StateMachine();
            machine.AddState(0, idle);
            machine.AddState(1, run);
            InScene(machine);

            machine.GotoState(0);
            idle.Next = run;
            // In this one frame idle updates, its CheckStateChange returns run, and idle exits
            // before run enters. Run is not updated until the next frame.
            DadEngine.RunFrame(Frame, false);

            Assert.Equal(new[] { "idle.Enter", "idle.Update", "idle.Exit", "run.Enter" }, log);
            Assert.Same(run, machine.CurrentState);
            Assert.Same(idle, machine.PreviousState);
        }

        [Fact]
        public void ARepeatingTimerFiresEachPeriodAndAOneShotOnlyAfterAReset()
        {
            int repeats = 0;
            // The timer built with the trailing true counts from the start. The one-shot below,
            // built without it, fires nothing until ResetTime.
            Timer repeating = new Timer(0.25f, true, () => repeats++, true);
            GameObject owner = InScene(repeating);
            int shots = 0;
            Timer oneShot = owner.AddComponent(new Timer(0.25f, false, () => shots++));

            List<int> counts = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                DadEngine.RunFrame(Frame, false);
                counts.Add(repeats);
            }
            // The repeating timer fires at the end of frames 2, 4 and 6, because 2 × 0.125 s =
            // 0.25 s.
            Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, counts);
            Assert.Equal(0, shots);

            oneShot.ResetTime();
            for (int i = 0; i < 4; i++)
                DadEngine.RunFrame(Frame, false);
            Assert.Equal(1, shots);
            // Four frames (0.5 s) cover two periods, yet the one-shot fires once and its time is
            // back at 0.
            Assert.Equal(0f, oneShot.CurrentTime);

            // Resetting to zero stops a repeating timer.
            repeating.ResetTime(0);
            // The four frames above also took repeats from 3 to 5, at frames 8 and 10. After
            // ResetTime(0), two more frames, which would have made a sixth, add none.
            DadEngine.RunFrame(Frame, false);
            DadEngine.RunFrame(Frame, false);
            Assert.Equal(5, repeats);
        }
    }
}
