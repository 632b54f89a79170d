// Replaces the maker's framework (ELROREL): a set of timers advanced by their owner's Update.
using System;
using System.Collections.Generic;

namespace ELROREL.Core
{
    /// <summary>
    /// Holds timers and advances them by the time its owner passes to Update.
    /// </summary>
    public class TimerManager
    {
        private readonly List<Timer> _timers = new List<Timer>();

        /// <summary>
        /// Adds a timer that calls callback every interval, repeat times (-1: until stopped).
        /// </summary>
        public Timer Regist(Action<Timer> callback, float interval, int repeat = 1, TimerStateType state = TimerStateType.Normal)
        {
            return Regist(new Timer(callback, interval, repeat, state));
        }

        /// <summary>
        /// Adds a timer made by the caller.
        /// </summary>
        public Timer Regist(Timer timer)
        {
            _timers.Add(timer);
            return timer;
        }

        /// <summary>
        /// Advances every timer by deltaTime and drops the stopped ones. Timers added by a callback
        /// start counting on the next call.
        /// </summary>
        public void Update(float deltaTime)
        {
            Timer[] timers = _timers.ToArray();
            for (int i = 0; i < timers.Length; i++)
            {
                timers[i].Tick(deltaTime);
            }
            _timers.RemoveAll(t => t.state == TimerStateType.Stop);
        }

        /// <summary>
        /// Stops and drops every timer.
        /// </summary>
        public void RemoveAll()
        {
            for (int i = 0; i < _timers.Count; i++)
            {
                _timers[i].state = TimerStateType.Stop;
            }
            _timers.Clear();
        }
    }
}
