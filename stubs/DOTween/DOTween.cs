// Small working replacement for DOTween (DG.Tweening), written from the game's calls: the tweens
// it starts, their chained settings and the eases it names. A script that the replacement adds to
// the scene advances them every frame on the engine's clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>The default, when no ease is set.</summary>
        OutQuad,
        OutBounce,
        OutCubic
    }

    public enum RotateMode
    {
        /// <summary>The shorter way to the end rotation.</summary>
        Fast
    }

    public class Tween
    {
        readonly Object target;
        readonly float duration;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;
        float delay;
        float elapsed;
        bool relative;
        Ease ease;

        /// <summary>begin reads the start value when the delay is over and returns what sets the value at an eased 0..1.</summary>
        internal Tween(Object target, float duration, Func<bool, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTweenComponent.Add(this);
        }

        public Tween SetRelative(bool isRelative = true)
        {
            relative = isRelative;
            return this;
        }

        public Tween SetEase(Ease easeType)
        {
            ease = easeType;
            return this;
        }

        public Tween SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        /// <summary>False once the tween is over, or its target destroyed.</summary>
        internal bool Advance(float deltaTime)
        {
            if (!ReferenceEquals(target, null) && !target)
            {
                return false;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return true;
            }
            apply ??= begin(relative);
            float t = duration > 0f ? Math.Min(1f, (elapsed - delay) / duration) : 1f;
            apply(Evaluate(ease, t));
            return t < 1f;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1f / d) return n * t * t;
                    if (t < 2f / d) return n * (t -= 1.5f / d) * t + 0.75f;
                    if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
                    return n * (t -= 2.625f / d) * t + 0.984375f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public static class DOTween
    {
        public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return new Tween(null, duration, relative =>
            {
                Color start = getter();
                return e => setter(new Color(start.r + (endValue.r - start.r) * e, start.g + (endValue.g - start.g) * e,
                    start.b + (endValue.b - start.b) * e, start.a + (endValue.a - start.a) * e));
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, relative =>
            {
                float start = target.position.y, end = relative ? start + endValue : endValue;
                return e => target.position = new Vector3(target.position.x, start + (end - start) * e, target.position.z);
            });
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tween(target, duration, relative =>
            {
                Quaternion start = target.rotation, end = relative ? start * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
                return e => target.rotation = Quaternion.Lerp(start, end, e);
            });
        }

        /// <summary>Swings about z, vibrato times, strength degrees at most, ending where it began; randomness picks the first swing's side and size.</summary>
        public static Tween DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            float swing = strength * (UnityEngine.Random.Range(0f, 1f) < 0.5f ? -1f : 1f) * (1f - UnityEngine.Random.Range(0f, randomness / 360f));
            return new Tween(target, duration, relative =>
            {
                Quaternion start = target.rotation;
                return e => target.rotation = start * Quaternion.Euler(new Vector3(0f, 0f, swing * (fadeOut ? 1f - e : 1f) * MathF.Sin(e * vibrato * 2f * MathF.PI)));
            });
        }
    }

    /// <summary>The script the replacement adds to the scene to advance every tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            tweens.RemoveAll(t => !t.Advance(Time.deltaTime));
        }
    }
}
