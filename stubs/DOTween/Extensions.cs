// Stand-in for DOTween's extension methods (library not available here): tween settings, control and the Transform shortcuts.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops forever; 0 counts as one play.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        // complete: jump to the end first and fire OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.Kill(complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPlaying = true;
            }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random _random = new System.Random();

        // Kills the tweens started on this target; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => { Vector3 p = target.position; p.x = Snap(v, snapping).x; target.position = p; },
                new Vector3(endValue, 0f, 0f), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => { Vector3 p = target.position; p.y = Snap(v, snapping).y; target.position = p; },
                new Vector3(0f, endValue, 0f), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.x = Snap(v, snapping).x; target.localPosition = p; },
                new Vector3(endValue, 0f, 0f), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => { Vector3 p = target.localPosition; p.y = Snap(v, snapping).y; target.localPosition = p; },
                new Vector3(0f, endValue, 0f), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => { Vector3 s = target.localScale; s.x = v.x; target.localScale = s; },
                new Vector3(endValue, 0f, 0f), duration);
        }

        // Shakes localPosition around where it started by up to strength (fading out), back to the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f,
            bool snapping = false, bool fadeOut = true)
        {
            // In this stub vibrato and randomness are ignored: each frame takes a fresh random x
            // and y offset within the faded strength, and z stays put. DOTween uses vibrato to set
            // how many shake points there are and randomness to limit how far each direction may
            // turn from the last.
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping),
                Vector3.zero, duration, (start, end, f) =>
                {
                    if (f >= 1f)
                    {
                        return start;
                    }
                    float s = strength * (fadeOut ? 1f - f : 1f);
                    return new Vector3(start.x + s * (float)(_random.NextDouble() * 2 - 1), start.y + s * (float)(_random.NextDouble() * 2 - 1), start.z);
                });
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration,
                (a, b, f) => new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f));
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
