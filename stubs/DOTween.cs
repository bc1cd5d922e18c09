// Stand-in for DOTween (DG.Tweening): tweens interpolate over game time, frame by frame,
// with OnComplete, OnUpdate, SetEase and DOKill; a duration of 0 applies at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's eases exist here; the library offers many more, such as OutBack.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutExpo,
    }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal bool is_started;
        internal bool is_killed;
        internal Action capture;
        internal Action<float> apply;
        internal TweenCallback on_complete;
        internal TweenCallback on_update;
        internal Ease ease = Ease.OutQuad;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        public Tweener OnComplete(TweenCallback action)
        {
            on_complete = action;
            return this;
        }

        public Tweener OnUpdate(TweenCallback action)
        {
            on_update = action;
            return this;
        }

        public Tweener SetEase(Ease e)
        {
            ease = e;
            return this;
        }
    }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();

        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            Tweener tw = new Tweener { target = target, duration = duration };
            T start = default(T);
            tw.capture = () => start = getter();
            tw.apply = t => setter(lerp(start, end, t));
            if (duration <= 0)
            {
                tw.capture();
                tw.apply(1);
                tw.is_started = true;
            }
            tweens.Add(tw);
            return tw;
        }

        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween tw in tweens)
            {
                if (tw.target == target && !tw.is_killed)
                {
                    tw.is_killed = true;
                    count++;
                }
            }
            return count;
        }

        private static bool Gone(object target)
        {
            return target is Component c && (c == null || c.gameObject == null);
        }

        internal static void Update(float dt)
        {
            foreach (Tween tw in tweens.ToArray())
            {
                if (tw.is_killed || Gone(tw.target))
                {
                    tweens.Remove(tw);
                    continue;
                }
                if (!tw.is_started)
                {
                    tw.is_started = true;
                    tw.capture();
                }
                tw.elapsed += dt;
                float t = tw.duration <= 0 ? 1 : Math.Min(1, tw.elapsed / tw.duration);
                Guard(() => tw.apply(tw.Eased(t)));
                if (tw.on_update != null)
                    Guard(() => tw.on_update());
                if (t >= 1)
                {
                    tweens.Remove(tw);
                    if (tw.on_complete != null && !tw.is_killed)
                        Guard(() => tw.on_complete());
                }
            }
        }

        private static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
            }
        }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.Lerp(a, b, t); }
        private static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform tr, Vector3 end, float duration)
        {
            return DOTween.To(tr, () => tr.position, v => tr.position = v, end, duration, Lerp);
        }

        public static Tweener DOMoveX(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.position.x, v => { Vector3 p = tr.position; p.x = v; tr.position = p; }, end, duration, Lerp);
        }

        public static Tweener DOMoveY(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.position.y, v => { Vector3 p = tr.position; p.y = v; tr.position = p; }, end, duration, Lerp);
        }

        public static Tweener DOMoveZ(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.position.z, v => { Vector3 p = tr.position; p.z = v; tr.position = p; }, end, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float duration)
        {
            return DOTween.To(tr, () => tr.localPosition, v => tr.localPosition = v, end, duration, Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.localPosition.x, v => tr.localPosition.x = v, end, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.localPosition.y, v => tr.localPosition.y = v, end, duration, Lerp);
        }

        public static Tweener DOScale(this Transform tr, Vector3 end, float duration)
        {
            return DOTween.To(tr, () => tr.localScale, v => tr.localScale = v, end, duration, Lerp);
        }

        public static Tweener DOScaleX(this Transform tr, float end, float duration)
        {
            return DOTween.To(tr, () => tr.localScale.x, v => tr.localScale.x = v, end, duration, Lerp);
        }

        /// <summary>
        /// Euler angles are lerped component by component, so 350 to 10 passes through 180 halfway;
        /// DOTween's DORotate by default takes the shortest way round.
        /// </summary>
        public static Tweener DORotate(this Transform tr, Vector3 end, float duration)
        {
            return DOTween.To(tr, () => tr.eulerAngles, v => tr.eulerAngles = v, end, duration, Lerp);
        }

        public static Tweener DOLocalRotate(this Transform tr, Vector3 end, float duration)
        {
            return DOTween.To(tr, () => tr.localEulerAngles, v => tr.localEulerAngles = v, end, duration, Lerp);
        }

        public static Tweener DOColor(this Material m, Color end, float duration)
        {
            return DOTween.To(m, () => m.color, v => m.color = v, end, duration, Color.Lerp);
        }

        /// <summary>
        /// complete is ignored here, and killed tweens stop where they are; DOTween with complete
        /// true first jumps them to their end values and fires OnComplete.
        /// </summary>
        public static int DOKill(this Component c, bool complete = false)
        {
            return DOTween.Kill(c);
        }
    }
}
