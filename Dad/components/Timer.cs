// A countdown component that calls back when it runs out, once or repeatedly.
namespace Dad.components
{
    public delegate void TimeOutEvent();

    /// <summary>
    /// Counts CurrentTime down with the frame time while its object updates and calls the callback
    /// when it reaches zero. A repeating timer then starts again from MaxTime; a one-shot one stops
    /// at zero. A stopped timer has CurrentTime 0.
    /// </summary>
    public class Timer : Component
    {
        private readonly bool m_repeat;
        private readonly TimeOutEvent m_callback;

        /// <summary>The duration a plain ResetTime or a repeat starts from.</summary>
        public float MaxTime { get; set; }

        /// <summary>The time left, 0 while stopped.</summary>
        public float CurrentTime { get; private set; }

        /// <param name="_start">Whether the count starts now; otherwise it waits for ResetTime or Start.</param>
        public Timer(float _duration, bool _repeat, TimeOutEvent _callback, bool _start = false)
        {
            MaxTime = _duration;
            m_repeat = _repeat;
            m_callback = _callback;
            if (_start)
                CurrentTime = _duration;
        }

        /// <summary>Starts the count again from MaxTime.</summary>
        public void ResetTime()
        {
            CurrentTime = MaxTime;
        }

        /// <summary>Starts the count again from the given time, leaving MaxTime; 0 stops the timer.</summary>
        public void ResetTime(float _time)
        {
            CurrentTime = _time;
        }

        /// <summary>Starts the count from MaxTime unless it is already running.</summary>
        public new void Start()
        {
            if (CurrentTime <= 0f)
                CurrentTime = MaxTime;
        }

        public override void Update()
        {
            if (CurrentTime <= 0f)
                return;
            CurrentTime -= Time.DeltaTime;
            if (CurrentTime > 0f)
                return;

            // The next count is set before the callback, so the callback may reset or stop it.
            if (m_repeat && MaxTime > 0f)
            {
                CurrentTime += MaxTime;
                if (CurrentTime <= 0f)
                    CurrentTime = MaxTime;
            }
            else
            {
                CurrentTime = 0f;
            }
            m_callback?.Invoke();
        }
    }
}
