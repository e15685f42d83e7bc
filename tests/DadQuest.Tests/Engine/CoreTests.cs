/*
 * Checks the engine's core through real frames of DadEngine.RunFrame: scene switches take effect
 * only between frames, objects added during an update join at once but first update a frame later,
 * events reach only their subscribers, coroutine waits resume after their time, pools reuse
 * released objects, and a command stack undoes and redoes. StartScene makes a scene current and
 * runs one frame, because GotoScene alone leaves the old scene current. The helper classes count
 * or log what the engine calls on them, so each test asserts on those records.
 */
using System.Collections;
using System.Collections.Generic;
using Dad;
using Xunit;

namespace DadQuest.Tests.Engine
{
    public class CoreTests
    {
        /// <summary>
        /// One sixtieth of a second per frame, so thirty frames make up the coroutine test's half
        /// second.
        /// </summary>
        private const float Frame = 1f / 60f;

        private class CountingObject : GameObject
        {
            public int Updates;
            public GameObject ToAdd;
            /// <summary>
            /// Adds ToAdd from inside its own update and then clears it, so the object is added
            /// once, in the middle of a frame.
            /// </summary>
            public override void Update()
            {
                base.Update();
                Updates++;
                if (ToAdd != null)
                {
                    Scene.AddGameObject(ToAdd);
                    ToAdd = null;
                }
            }
        }

        private class CountingComponent : Component
        {
            public int Updates;
            public override void Update() { Updates++; }
        }

        private class LoggingScene : Scene
        {
            public readonly List<string> Log = new List<string>();
            private readonly string m_name;
            public LoggingScene(string _name) { m_name = _name; }
            public override void Init() { Log.Add(m_name + ".Init"); }
            public override void End() { Log.Add(m_name + ".End"); }
        }

        private class ListeningObject : GameObject
        {
            public readonly List<int> Heard = new List<int>();
            /// <summary>
            /// Records the Id of each delivered event, so a test can see which events reached this
            /// object.
            /// </summary>
            protected override void HandleEventPrivate(Event _event) { Heard.Add(_event.Id); }
        }

        private class AddCommand : Command
        {
            private readonly List<int> m_list;
            private readonly int m_value;
            public AddCommand(List<int> _list, int _value) { m_list = _list; m_value = _value; }
            public override void Execute() { m_list.Add(m_value); }
            /// <summary>
            /// List.Remove takes out the first equal value, which undoes the Add.
            /// </summary>
            public override void Undo() { m_list.Remove(m_value); }
        }

        private static Scene StartScene(Scene _scene)
        {
            SceneManager.GotoScene(_scene);
            DadEngine.RunFrame(Frame, false);
            return _scene;
        }

        [Fact]
        public void SceneSwitchHappensBetweenFramesAndEndsTheOldScene()
        {
            LoggingScene first = (LoggingScene)StartScene(new LoggingScene("first"));
            LoggingScene second = new LoggingScene("second");

            SceneManager.GotoScene(second);
            // GotoScene only queues the switch; the old scene stays current until the next frame
            // runs.
            Assert.Same(first, SceneManager.CurrentScene);

            DadEngine.RunFrame(Frame, false);
            Assert.Same(second, SceneManager.CurrentScene);
            // The flag is true in the frame where the switch happened and false from the following
            // frame on.
            Assert.True(SceneManager.SceneSwitchedThisFrame);
            // The switch ended the first scene after its Init and initialised the second scene.
            Assert.Equal(new[] { "first.Init", "first.End" }, first.Log);
            Assert.Equal(new[] { "second.Init" }, second.Log);

            DadEngine.RunFrame(Frame, false);
            Assert.False(SceneManager.SceneSwitchedThisFrame);
        }

        [Fact]
        public void ObjectsJoinOnTheNextUpdateAndStopWhenRemoved()
        {
            Scene scene = StartScene(new Scene());
            CountingObject adder = new CountingObject();
            CountingObject added = new CountingObject();
            CountingComponent component = new CountingComponent();
            added.AddComponent(component);
            adder.ToAdd = added;
            scene.AddGameObject(adder);

            DadEngine.RunFrame(Frame, false);
            // Because it was added during the adder's update, the object has its scene at once but
            // is not updated until the following frame.
            Assert.Same(scene, added.Scene);
            Assert.Equal(0, added.Updates);

            DadEngine.RunFrame(Frame, false);
            Assert.Equal(1, added.Updates);
            // Its component is updated alongside it.
            Assert.Equal(1, component.Updates);

            scene.RemoveGameObject(added);
            DadEngine.RunFrame(Frame, false);
            // After removal and one more frame, the count stays at one and the object has no
            // scene.
            Assert.Equal(1, added.Updates);
            Assert.Null(added.Scene);
        }

        [Fact]
        public void AnEventReachesOnlyItsSubscribers()
        {
            Scene scene = StartScene(new Scene());
            ListeningObject listener = new ListeningObject();
            ListeningObject other = new ListeningObject();
            scene.AddGameObject(listener);
            scene.AddGameObject(other);
            listener.SubscribeToEvent(9001);
            other.SubscribeToEvent(9002);

            // Heard is checked without running a frame, so FireEvent delivers the event at once.
            EventManager.FireEvent(new Event(9001));

            Assert.Equal(new[] { 9001 }, listener.Heard);
            Assert.Empty(other.Heard);
        }

        [Fact]
        public void CoroutineWaitResumesAfterItsTime()
        {
            StartScene(new Scene());
            List<string> log = new List<string>();
            IEnumerator Routine()
            {
                log.Add("start");
                yield return Coroutine.Wait(0.5f);
                log.Add("after");
            }
            Coroutine.Start(Routine());

            for (int i = 0; i < 30; i++)
                DadEngine.RunFrame(Frame, false);
            // After thirty frames, exactly half a second by Frame, the routine has not resumed;
            // two more frames resume it.
            Assert.Equal(new[] { "start" }, log);

            for (int i = 0; i < 2; i++)
                DadEngine.RunFrame(Frame, false);
            Assert.Equal(new[] { "start", "after" }, log);
        }

        [Fact]
        public void APoolHandsBackReleasedObjects()
        {
            Scene scene = StartScene(new Scene());
            GameObject first = PoolManager.Spawn<GameObject>("test", Microsoft.Xna.Framework.Vector2.One);
            Assert.Same(scene, first.Scene);

            // Despawn takes the object out of its scene and keeps it for the pool.
            PoolManager.Despawn("test", first);
            Assert.Null(first.Scene);

            GameObject second = PoolManager.Spawn<GameObject>("test", Microsoft.Xna.Framework.Vector2.Zero);
            // Spawning again under the same key returns the released instance, moved to the new
            // position.
            Assert.Same(first, second);
            Assert.Equal(Microsoft.Xna.Framework.Vector2.Zero, second.Position);
        }

        [Fact]
        public void ACommandStackUndoesAndRedoes()
        {
            List<int> list = new List<int>();
            CommandStack stack = new CommandStack(10);
            stack.Execute(new AddCommand(list, 1));
            stack.Execute(new AddCommand(list, 2));

            stack.Undo();
            Assert.Equal(new[] { 1 }, list);
            stack.Redo();
            Assert.Equal(new[] { 1, 2 }, list);
            // Two undos take the stack back past both commands, which leaves the list empty.
            stack.Undo();
            stack.Undo();
            Assert.Empty(list);
        }
    }
}
