// Stand-in for UnityEngine.AnimationCurve (Unity engine keyframed curve); plain C# with Unity's semantics.
using System;

namespace UnityEngine
{
    // Cubic Hermite curve through sorted keys; evaluation is clamped to the first/last key outside their range.
    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        [SerializeField]
        private Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            SetKeys(keys);
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])Keys.Clone(); }
            set { SetKeys(value); }
        }

        public int length => Keys.Length;

        private Keyframe[] Keys
        {
            get
            {
                if (m_Keys == null)
                {
                    m_Keys = new Keyframe[0];
                }
                return m_Keys;
            }
        }

        private void SetKeys(Keyframe[] keys)
        {
            if (keys == null)
            {
                m_Keys = new Keyframe[0];
                return;
            }
            Keyframe[] source = (Keyframe[])keys.Clone();
            int[] order = new int[source.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            // Stable sort by time.
            Array.Sort(order, (a, b) =>
            {
                int c = source[a].time.CompareTo(source[b].time);
                return c != 0 ? c : a.CompareTo(b);
            });
            Keyframe[] sorted = new Keyframe[source.Length];
            for (int i = 0; i < order.Length; i++)
            {
                sorted[i] = source[order[i]];
            }
            m_Keys = sorted;
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            int n = k.Length;
            if (n == 0)
            {
                return 0f;
            }
            if (n == 1 || time <= k[0].time)
            {
                return k[0].value;
            }
            if (time >= k[n - 1].time)
            {
                return k[n - 1].value;
            }
            // Binary search for the segment [lo, lo + 1] containing time.
            int lo = 0;
            int hi = n - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) >> 1;
                if (k[mid].time <= time)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            return EvaluateSegment(k[lo], k[hi], time);
        }

        private static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float m0 = k0.outTangent;
            float m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, tangent),
                new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }

        public override bool Equals(object o) { return Equals(o as AnimationCurve); }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            Keyframe[] a = Keys;
            Keyframe[] b = other.Keys;
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (!a[i].time.Equals(b[i].time) || !a[i].value.Equals(b[i].value)
                    || !a[i].inTangent.Equals(b[i].inTangent) || !a[i].outTangent.Equals(b[i].outTangent))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int h = 17;
            foreach (Keyframe key in Keys)
            {
                h = h * 31 + key.time.GetHashCode();
                h = h * 31 + key.value.GetHashCode();
            }
            return h;
        }
    }
}
