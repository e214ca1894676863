// Stand-in for DOTween's extension methods (DOTween library and its physics/audio modules): tween settings, Kill,
// and the shortcuts on Transform, Rigidbody and AudioSource that the game calls.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (a null or dead tween is ignored); with complete, it first jumps to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }
    }

    public static class ShortcutExtensions
    {
        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                Vector3 from = get();
                return p =>
                {
                    Vector3 v = Vector3.LerpUnclamped(from, end, p);
                    set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
                };
            });
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> LocalAxis(Transform target, int axis, float end, float duration, bool snapping)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, () =>
            {
                float from = target.localPosition[axis];
                return p =>
                {
                    Vector3 v = target.localPosition;
                    float x = Mathf.LerpUnclamped(from, end, p);
                    v[axis] = snapping ? Mathf.Round(x) : x;
                    target.localPosition = v;
                };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalAxis(target, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalAxis(target, 1, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        /// <summary>Fast: shortest path to the end rotation; FastBeyond360: the euler angles run to the end values;
        /// WorldAxisAdd/LocalAxisAdd: the end value is added around world/local axes.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                Quaternion from = target.rotation;
                Vector3 fromEuler = from.eulerAngles;
                Quaternion to = Quaternion.Euler(endValue);
                switch (mode)
                {
                    case RotateMode.FastBeyond360: return p => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, endValue, p));
                    case RotateMode.WorldAxisAdd: return p => target.rotation = Quaternion.Euler(endValue * p) * from;
                    case RotateMode.LocalAxisAdd: return p => target.rotation = from * Quaternion.Euler(endValue * p);
                    default: return p => target.rotation = Quaternion.SlerpUnclamped(from, to, p);
                }
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Rigidbody target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, duration, () =>
            {
                float from = target.volume;
                return p => target.volume = Mathf.LerpUnclamped(from, endValue, p);
            });
        }
    }
}
