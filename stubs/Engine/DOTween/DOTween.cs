// Stand-in for DOTween (DG.Tweening): transform shakes that run on the engine loop and then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's static entry: which targets have a running tween.
    /// </summary>
    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        /// <summary>
        /// True while a tween runs on the target (a destroyed target has none).
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            active.RemoveAll(t => t.target == null);
            return active.Exists(t => ReferenceEquals(t.target, targetOrId));
        }
    }

    /// <summary>
    /// A running animation. It advances each frame by the scaled frame time, and when its duration
    /// is over it runs its end step and then the OnComplete callback. It dies silently if its target
    /// is destroyed.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal TweenCallback onComplete;
        private Action<float> _tick;

        internal void Start()
        {
            _tick = Tick;
            DOTween.active.Add(this);
            Host.afterUpdate += _tick;
        }

        /// <summary>
        /// Stops the tween; with complete, ends it as if its time were over.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (_tick == null)
            {
                return;
            }
            Host.afterUpdate -= _tick;
            _tick = null;
            DOTween.active.Remove(this);
            if (complete && target != null)
            {
                OnEnd();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        private void Tick(float unscaledDeltaTime)
        {
            if (target == null)
            {
                Kill();
                return;
            }
            elapsed += unscaledDeltaTime * Time.timeScale;
            if (elapsed >= duration)
            {
                Kill(true);
            }
            else
            {
                OnStep(elapsed / duration);
            }
        }

        protected abstract void OnStep(float progress);

        protected abstract void OnEnd();
    }

    /// <summary>
    /// A tween of one value of a target.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>
    /// Shakes a transform's local position around where it started, the shake fading out, and puts
    /// it back there at the end.
    /// </summary>
    internal class ShakePositionTweener : Tweener
    {
        private static System.Random _random = new System.Random(1);

        private Transform _transform;
        private Vector3 _start;
        private float _strength;
        private int _vibrato;
        private int _lastShake = -1;

        internal ShakePositionTweener(Transform transform, float duration, float strength, int vibrato)
        {
            target = transform;
            this.duration = duration;
            _transform = transform;
            _start = transform.localPosition;
            _strength = strength;
            _vibrato = Math.Max(1, vibrato);
        }

        protected override void OnStep(float progress)
        {
            // A new offset vibrato times a second, smaller as the shake fades.
            int shake = (int)(elapsed * _vibrato);
            if (shake == _lastShake)
            {
                return;
            }
            _lastShake = shake;
            float size = _strength * (1f - progress);
            _transform.localPosition = _start + new Vector3(next() * size, next() * size, next() * size);
        }

        protected override void OnEnd()
        {
            _transform.localPosition = _start;
        }

        private static float next()
        {
            return (float)(_random.NextDouble() * 2.0 - 1.0);
        }
    }

    /// <summary>
    /// Settings chained onto a tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Sets the callback run when the tween completes.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>
    /// The DO... shortcuts on engine components.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shakes the transform's local position by up to strength, vibrato times a second, for the
        /// duration.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10)
        {
            ShakePositionTweener tween = new ShakePositionTweener(target, duration, strength, vibrato);
            tween.Start();
            return tween;
        }
    }
}
