// Replaces the maker's framework (ELROREL): the time manager whose timers run on unscaled time.
using UnityEngine;

namespace ELROREL.Core.Manager
{
    /// <summary>
    /// Ticks its timerManager every frame with unscaled time, so its timers run while the game is paused.
    /// Made by gbb.GetTimeManager and kept across scene loads.
    /// </summary>
    public class TimeManager : MonoBehaviour
    {
        /// <summary>
        /// Timers ticked every frame with unscaled time.
        /// </summary>
        public TimerManager timerManager = new TimerManager();

        private void Update()
        {
            timerManager.Update(Time.unscaledDeltaTime);
        }
    }
}
