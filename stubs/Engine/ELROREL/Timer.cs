// Replaces the maker's framework (ELROREL): a timer that fires a callback every interval.
using System;

namespace ELROREL.Core
{
    /// <summary>
    /// Whether a timer still runs.
    /// </summary>
    public enum TimerStateType
    {
        Normal,
        Stop
    }

    /// <summary>
    /// Fires its callback every interval of the time its TimerManager is given, repeat times
    /// (-1: until its state is set to Stop).
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// Tolerance for float rounding of the summed frame times.
        /// </summary>
        private const float EPSILON = 0.0001f;

        /// <summary>
        /// Set to Stop to end the timer; its manager drops it.
        /// </summary>
        public TimerStateType state;

        private readonly Action<Timer> _callback;
        private readonly float _interval;
        private readonly int _repeat;
        private float _elapsed;
        private int _count;

        public Timer(Action<Timer> callback, float interval, int repeat, TimerStateType state)
        {
            _callback = callback;
            _interval = interval;
            _repeat = repeat;
            this.state = state;
        }

        /// <summary>
        /// Advances the timer; fires at most once per call.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (state == TimerStateType.Stop)
            {
                return;
            }
            _elapsed += deltaTime;
            if (_elapsed + EPSILON >= _interval)
            {
                _elapsed = Math.Max(0f, _elapsed - _interval);
                _count++;
                if (_repeat >= 0 && _count >= _repeat)
                {
                    state = TimerStateType.Stop;
                }
                _callback(this);
            }
        }
    }
}
