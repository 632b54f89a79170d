/*
 * Replays an audio source at random intervals: while the source is silent, Tick adds up elapsed
 * time until it reaches an interval drawn between minInterval and maxInterval, then draws a new
 * interval and plays.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 环绕式音效
    /// </summary>
    [System.Serializable]
    public class LoopAudio
    {
        public float minInterval;
        public float maxInterval = 1;
        public AudioSource audioSource;

        private float _timer;
        private float _interval;

        public void ResetTimer()
        {
            _timer = 0;
            _interval = Random.Range(minInterval, maxInterval);
        }

        public void Tick(float deltaTime)
        {
            // Time only accumulates while the source is silent, so each gap counts from the end of
            // the last play.
            if (!audioSource.isPlaying)
            {
                if (_timer >= _interval)
                {
                    ResetTimer();
                    audioSource.Play();
                }
                else
                {
                    _timer += deltaTime;
                }
            }
        }
    }

}
