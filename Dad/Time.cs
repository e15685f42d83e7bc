/*
 * Step advances the game clock once per frame. It scales the real seconds by TimeScale, counts
 * down timed pauses in real seconds and moves every alarm by the scaled time. CountFrame measures
 * frames per second separately from Step.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad
{
    /// <summary>Frame time in seconds, scaled by TimeScale.</summary>
    public static class Time
    {
        private static readonly List<Alarm> s_alarms = new List<Alarm>();
        private static int s_framesThisSecond;
        private static float s_frameSecond;

        public static float DeltaTime { get; private set; }
        public static float TotalTime { get; private set; }
        public static float TimeScale { get; set; } = 1f;
        /// <summary>Frames drawn in the last whole second.</summary>
        public static int FrameRate { get; private set; }

        /// <summary>Advances the clock by the given real seconds.</summary>
        public static void Step(float _seconds)
        {
            // A TimeScale of 0.5 turns a 0.02 s frame into 0.01 s.
            DeltaTime = _seconds * TimeScale;
            TotalTime += DeltaTime;
            // Pause gets real seconds, so a hit stop lasts the same time however TimeScale is set.
            Pause.Update(_seconds);
            foreach (Alarm alarm in s_alarms.ToArray())
                alarm.Update(DeltaTime);
        }

        internal static void CountFrame(GameTime _gameTime)
        {
            s_framesThisSecond++;
            s_frameSecond += (float)_gameTime.ElapsedGameTime.TotalSeconds;
            if (s_frameSecond >= 1f)
            {
                FrameRate = s_framesThisSecond;
                s_framesThisSecond = 0;
                // Subtracting 1 rather than zeroing keeps the overshoot: 1.01 s leaves 0.01 s
                // toward the next second.
                s_frameSecond -= 1f;
            }
        }

        public static Alarm CreateAlarm(string _name, float _duration)
        {
            Alarm alarm = new Alarm(_name, _duration);
            s_alarms.Add(alarm);
            return alarm;
        }

        public static void DestroyAlarm(Alarm _alarm)
        {
            s_alarms.Remove(_alarm);
        }
    }

    /// <summary>Counts down its Duration; setting Duration starts the count again.</summary>
    public class Alarm
    {
        private float m_duration;
        private float m_elapsed;

        public string Name { get; private set; }

        public Alarm(string _name, float _duration)
        {
            Name = _name;
            // Going through the setter starts the count at zero.
            Duration = _duration;
        }

        public float Duration
        {
            get { return m_duration; }
            set
            {
                m_duration = value;
                m_elapsed = 0f;
            }
        }

        /// <summary>
        /// A duration of zero or less is complete from the start.
        /// </summary>
        public bool Complete { get { return m_elapsed >= m_duration; } }

        internal void Update(float _deltaTime)
        {
            m_elapsed += _deltaTime;
        }
    }

    /// <summary>While paused, objects drawn in the world stop updating; screen objects go on.</summary>
    public static class Pause
    {
        private static bool s_paused;
        private static float s_timedLeft;

        /// <summary>
        /// True while Set has turned pause on, or while a timed pause has time left.
        /// </summary>
        public static bool Paused { get { return s_paused || s_timedLeft > 0f; } }

        public static void Set(bool _paused)
        {
            s_paused = _paused;
        }

        /// <summary>Pauses for the given real seconds, as a hit stop.</summary>
        public static void PauseTimed(float _seconds)
        {
            // A shorter pause never cuts a longer one: with 0.3 s left, PauseTimed(0.1) keeps 0.3
            // s.
            s_timedLeft = System.Math.Max(s_timedLeft, _seconds);
        }

        internal static void Update(float _realSeconds)
        {
            // The remainder can drop below zero; Paused only tests for more than zero.
            if (s_timedLeft > 0f)
                s_timedLeft -= _realSeconds;
        }
    }
}
