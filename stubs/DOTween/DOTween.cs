// Stand-in for DOTween's DOTween class (library not available here): the list of live tweens, ticked by a hidden component each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        private sealed class InitResult : IDOTweenInit
        {
        }

        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _host;

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureHost();
            return new InitResult();
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(null, null, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
            t.startValue = startValue;
            t.hasStart = true;
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(null, getter, setter, endValue, duration, LerpColor);
        }

        // Tweens only the alpha channel; the other channels keep their current values.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(null, getter, c => { Color cur = getter(); cur.a = c.a; setter(cur); },
                new Color(0f, 0f, 0f, endValue), duration, LerpColor);
        }

        // Kills every tween (destroy only matters for the real library's pools).
        public static void Clear(bool destroy = false)
        {
            lock (_tweens)
            {
                foreach (Tween t in _tweens)
                {
                    t.active = false;
                }
                _tweens.Clear();
            }
        }

        internal static Color LerpColor(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        internal static void Add(Tween t)
        {
            EnsureHost();
            lock (_tweens)
            {
                _tweens.Add(t);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in Snapshot())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        // One frame: tweens created during it start on the next one. A tween whose callback throws is killed
        // (as the library's safe mode does) and the error logged.
        internal static void Tick(float dt)
        {
            foreach (Tween t in Snapshot())
            {
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogError(e.ToString());
                }
            }
            lock (_tweens)
            {
                _tweens.RemoveAll(t => !t.active);
            }
        }

        // The list is locked because the game's Photon callbacks (run on timer threads) may start tweens.
        private static Tween[] Snapshot()
        {
            lock (_tweens)
            {
                return _tweens.ToArray();
            }
        }

        private static void EnsureHost()
        {
            if (_host == null)
            {
                var go = new GameObject("[DOTween]");
                _host = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }
    }

    // The hidden component that advances all tweens with the scaled frame time.
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }
}
