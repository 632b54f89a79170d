// Replaces the maker's framework (ELROREL): the cover shown while switching scenes.
using System;
using UnityEngine;

namespace ELROREL.Core.UI
{
    /// <summary>
    /// Fades a full-screen cover in (Play(0, ...)) or out (Play(1, ...)) over `duration` seconds of
    /// unscaled time, then calls back. The cover object is active while any of it shows.
    /// </summary>
    public class UISwitchScene : MonoBehaviour
    {
        /// <summary>
        /// Seconds a fade takes.
        /// </summary>
        public float duration = 0.5f;

        /// <summary>
        /// How much the cover shows: 0 clear, 1 fully covered.
        /// </summary>
        public float alpha;

        /// <summary>
        /// The full-screen cover.
        /// </summary>
        public GameObject cover;

        private float _target;
        private Action _callback;
        private bool _playing;

        private void Awake()
        {
            cover = new GameObject("cover");
            cover.transform.SetParent(transform);
            cover.SetActive(false);
        }

        /// <summary>
        /// mode 0 covers the screen, 1 uncovers it; callback (may be null) runs when the fade ends.
        /// A Play before the last one ended replaces it.
        /// </summary>
        public void Play(int mode, Action callback)
        {
            _target = mode == 0 ? 1f : 0f;
            _callback = callback;
            _playing = true;
            if (_target > 0f)
            {
                cover.SetActive(true);
            }
        }

        private void Update()
        {
            if (!_playing)
            {
                return;
            }
            float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
            alpha = alpha < _target ? Math.Min(_target, alpha + step) : Math.Max(_target, alpha - step);
            if (alpha == _target)
            {
                _playing = false;
                cover.SetActive(alpha > 0f);
                Action callback = _callback;
                _callback = null;
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }
}
