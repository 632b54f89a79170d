// Replaces the maker's framework (ELROREL): scene loading with a callback.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELROREL.Core
{
    /// <summary>
    /// Loads scenes through the engine's SceneManager.
    /// </summary>
    public static class LoadHelper
    {
        /// <summary>
        /// Loads the scene (at the end of this frame) and calls back on a later frame, once it is built.
        /// </summary>
        public static void LoadScene(string sceneName, Action callback)
        {
            SceneManager.LoadScene(sceneName);
            if (callback != null)
            {
                int frame = Time.frameCount;
                gbb.GetTimeManager.timerManager.Regist(t =>
                {
                    if (Time.frameCount > frame)
                    {
                        t.state = TimerStateType.Stop;
                        callback();
                    }
                }, 0f, -1);
            }
        }
    }
}
