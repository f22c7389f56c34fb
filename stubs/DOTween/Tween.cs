// Stand-in for DOTween's tween classes (library not available here): a tween that the DOTween frame loop advances.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal bool active = true, isPlaying = true, started;
        internal float delayElapsed, position;
        internal int completedLoops;

        // Reads the start value when the tween starts (after its delay).
        internal abstract void Begin();

        // Sets the target to the value at eased fraction t (0..1, may overshoot for Back/Elastic).
        internal abstract void Apply(float t);

        internal virtual void MakeFrom()
        {
        }

        internal void Update(float dt)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            if (target is UnityEngine.Object obj && obj == null)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null)
                {
                    onStart();
                }
                if (!active)
                {
                    return;
                }
            }
            position += dt;
            Goto(position);
        }

        // Moves to a time position (delay excluded) and fires the update/step/complete callbacks.
        internal void Goto(float pos)
        {
            int total = loops < 0 ? 1 : loops;
            bool done = duration <= 0f || (loops >= 0 && pos >= duration * loops);
            int loop;
            float inLoop;
            if (done)
            {
                loop = total - 1;
                inLoop = duration;
            }
            else
            {
                loop = (int)(pos / duration);
                inLoop = pos - loop * duration;
            }
            float f = duration > 0f ? inLoop / duration : 1f;
            // Incremental is treated like Restart in this stub, so every loop replays the same
            // start to end. DOTween instead shifts both values by their difference on each
            // Incremental loop.
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                f = 1f - f;
            }
            Apply(EaseFunctions.Evaluate(ease, f));
            if (onUpdate != null)
            {
                onUpdate();
            }
            int nowCompleted = done ? total : loop;
            while (active && completedLoops < nowCompleted)
            {
                completedLoops++;
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
            }
            if (done && active)
            {
                active = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Goto(duration * loops);
            }
            active = false;
        }
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    // T2 and TPlugOptions only name the value kind; the tween runs on T1 values.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue, endValue;
        internal bool hasStart;
        internal Func<T1, T1, float, T1> lerp;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            if (!hasStart)
            {
                startValue = getter();
                hasStart = true;
            }
        }

        internal override void Apply(float t)
        {
            setter(lerp(startValue, endValue, t));
        }

        // From(): the target jumps to the given value and tweens back to where it was.
        internal override void MakeFrom()
        {
            T1 current = getter();
            startValue = endValue;
            endValue = current;
            hasStart = true;
            setter(startValue);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct FloatOptions
    {
    }
}
