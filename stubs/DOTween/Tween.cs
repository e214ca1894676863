// Stand-in for DOTween's Tween, Tweener and TweenerCore (DOTween library): a tween reads its start value at its
// first update, eases towards its end value over the frames DOTween.Update advances, then completes and is killed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly object target;
        internal readonly float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tween(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.tweens.Add(this);
        }

        internal void Advance(float deltaTime)
        {
            elapsed = Math.Min(elapsed + deltaTime, duration);
            if (elapsed >= duration - 1e-5f) Kill(true);
            else Apply(EaseManager.Evaluate(ease, elapsed / duration));
        }

        private bool Apply(float progress)
        {
            try
            {
                if (apply == null) apply = startup();
                apply(progress);
                return true;
            }
            catch (Exception e)
            {
                if (!DOTween.useSafeMode) Debug.LogException(e);
                Kill(false);
                return false;
            }
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !Apply(1f)) return;
            active = false;
            DOTween.tweens.Remove(this);
            if (!complete || onComplete == null) return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup)
        {
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup)
        {
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
