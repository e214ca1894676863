// Stand-in for DG.Tweening.DOTween (DOTween library): the tween manager. The engine calls Update once per frame after
// the Update pass (tweens advance by Time.deltaTime) and Reset with StandIn.Reset; safe mode kills a tween whose target
// object was destroyed or whose getter/setter throws.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static bool useSafeMode = true;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            DOTween.useSafeMode = useSafeMode;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(null, duration, () =>
            {
                float from = getter();
                return p => setter(Mathf.LerpUnclamped(from, endValue, p));
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(null, duration, () =>
            {
                Vector3 from = getter();
                return p => setter(Vector3.LerpUnclamped(from, endValue, p));
            });
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                Object o = t.target as Object;
                if (useSafeMode && !ReferenceEquals(o, null) && Object.IsNull(o)) t.Kill(false);
                else t.Advance(Time.deltaTime);
            }
        }

        internal static void Reset()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
            useSafeMode = true;
        }
    }
}
