// Stand-in for DOTween (DG.Tweening), the tweening library: tweens that move their value over their
// duration in scaled time as Engine runs frames, with the shortcuts, eases and callbacks that src/
// calls, and DOTweenAnimation, the inspector component holding one looping tween.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Only seven eases exist in this stub; DOTween itself defines many more, so code that names
    /// another one does not compile against it.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutSine, InCirc, OutBounce, InBounce }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool loop, started, playing = true, complete, killed;
        internal Action onStart;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public bool IsPlaying() => playing && !complete && !killed;
        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void Kill() => killed = true;

        internal void Update(float dt)
        {
            elapsed += dt;
            if (elapsed < delay - 1e-5f)
            {
                return;
            }
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            float t = elapsed - delay;
            if (loop && duration > 0)
            {
                apply(Eased(t / duration % 1f));
            }
            else if (duration <= 0 || t >= duration - 1e-5f)
            {
                apply(1f);
                complete = true;
                onComplete?.Invoke();
            }
            else
            {
                apply(Eased(t / duration));
            }
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InCirc: return -((float)Math.Sqrt(1 - t * t) - 1);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                default: return -t * (t - 2);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public class Tweener : Tween { }

    /// <summary>Runs the live tweens once a frame, after the scripts' Update.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Object target, float duration, Action onStart, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, onStart = onStart, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && !t.target)
                {
                    t.killed = true;
                }
                if (!t.killed && t.playing)
                {
                    t.Update(dt);
                }
                if (t.killed || t.complete)
                {
                    tweens.Remove(t);
                }
            }
        }

        internal static void Kill(Object target)
        {
            foreach (Tween t in tweens)
            {
                if (t.target == target)
                {
                    t.killed = true;
                }
            }
        }

        internal static void Reset() => tweens.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenCompletion(t);

        sealed class TweenCompletion : CustomYieldInstruction
        {
            readonly Tween tween;

            public TweenCompletion(Tween tween) { this.tween = tween; }

            public override bool keepWaiting => !tween.complete && !tween.killed;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform tr, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default, to = default;
            return TweenManager.Add(tr, duration, () => { from = get(); to = end(from); },
                e => set(Vector3.LerpUnclamped(from, to, e)));
        }

        /// <summary>
        /// snapping is ignored in this stub, as it is in DOMoveY and DOLocalMoveY; DOTween rounds
        /// the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.position, v => t.position = v, _ => endValue);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z),
                from => new Vector3(from.x, endValue, from.z));

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z),
                from => new Vector3(from.x, endValue, from.z));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, _ => endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z),
                from => new Vector3(endValue, from.y, from.z));

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z),
                from => new Vector3(from.x, endValue, from.z));

        public static Tweener DOScaleZ(this Transform t, float endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v.z),
                from => new Vector3(from.x, from.y, endValue));

        static Tweener Turn(Transform tr, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue)
        {
            Quaternion from = default, to = Quaternion.Euler(endValue);
            return TweenManager.Add(tr, duration, () => from = get(), e => set(Quaternion.SlerpUnclamped(from, to, e)));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Turn(t, duration, () => t.rotation, q => t.rotation = q, endValue);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Turn(t, duration, () => t.localRotation, q => t.localRotation = q, endValue);

        /// <summary>Shakes around the start value with a fading swing and ends where it began.</summary>
        static Tweener Shake(Transform tr, float duration, Vector3 strength, int vibrato, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 from = default;
            return TweenManager.Add(tr, duration, () => from = get(),
                e => set(from + strength * ((float)Math.Sin(e * vibrato * 2 * Math.PI) * (1 - e)))).SetEase(Ease.Linear);
        }

        /// <summary>
        /// randomness is ignored in this stub: the shake is a sine along strength with vibrato full
        /// swings that fades linearly to zero, whereas DOTween shakes in random directions and uses
        /// randomness to vary them.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90) =>
            Shake(t, duration, strength, vibrato, () => t.position, v => t.position = v);

        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90) =>
            Shake(t, duration, Vector3.one * strength, vibrato, () => t.localScale, v => t.localScale = v);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            float from = 0;
            return TweenManager.Add(image, duration, () => from = image.fillAmount, e => image.fillAmount = from + (endValue - from) * e);
        }

        /// <summary>Stops the target's tweens where they are, without completing them.</summary>
        public static void DOKill(this Component target) => TweenManager.Kill(target);
    }

    /// <summary>
    /// The inspector's tween component: one looping tween of its own object (here a timer of its
    /// duration that loops, as the highlight tweens do), played from Awake when autoPlay is set.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public bool autoPlay = true;
        public Tween tween;
        bool killed;

        void Awake()
        {
            if (autoPlay)
            {
                DOPlay();
            }
        }

        public void DOPlay()
        {
            if (!killed)
            {
                if (tween == null)
                {
                    tween = TweenManager.Add(transform, duration, null, e => { });
                    tween.loop = true;
                }
                tween.Play();
            }
        }

        public void DOPause() => tween?.Pause();

        public void DOKill()
        {
            killed = true;
            tween?.Kill();
            tween = null;
        }
    }
}
