// Stand-in for DOTween (DG.Tweening), doing the real work: Transform moves and scales and RawImage
// fades that start from the value at their first update, run on game time for one loop, and are
// killed when complete or when their target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Only two curves exist here, with OutQuad computed as k(2 - k); DOTween itself offers many
    /// more eases.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        static readonly List<Tween> running = new();
        internal Ease ease = Ease.OutQuad;
        readonly Object target;
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> apply;
        bool complete;

        public bool active = true, playedOnce;
        /// <summary>Time elapsed in the current loop.</summary>
        public float position;

        internal Tween(Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            running.Add(this);
        }

        public bool IsComplete() => complete;
        /// <summary>
        /// One loop is ever run here, so this is only 0 or 1; DOTween counts every finished loop
        /// when SetLoops is used.
        /// </summary>
        public int CompletedLoops() => complete ? 1 : 0;

        /// <summary>Called by the engine once a frame, after Update.</summary>
        internal static void UpdateAll(float deltaTime)
        {
            foreach (var t in running.ToList()) t.Update(deltaTime);
            running.RemoveAll(t => !t.active);
        }

        void Update(float deltaTime)
        {
            if (!target)
            {
                active = false;
                return;
            }
            if (!playedOnce)
            {
                apply = startup();
                playedOnce = true;
            }
            position += deltaTime;
            if (position > duration - 1e-4f) position = duration;
            float k = duration > 0 ? position / duration : 1;
            apply(ease == Ease.Linear ? k : k * (2 - k));
            if (position < duration) return;
            complete = true;
            active = false;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>The end value itself once complete.</summary>
        static float Lerp(float a, float b, float k) => k >= 1 ? b : a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            new(target, duration, () => { var start = target.position; return k => target.position = Lerp(start, endValue, k); });

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new(target, duration, () => { var start = target.localPosition; return k => target.localPosition = Lerp(start, endValue, k); });

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            new(target, duration, () => { var start = target.localScale; return k => target.localScale = Lerp(start, endValue, k); });

        public static Tween DOFade(this RawImage target, float endValue, float duration) =>
            new(target, duration, () => { float start = target.color.a; return k => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(start, endValue, k)); });

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
