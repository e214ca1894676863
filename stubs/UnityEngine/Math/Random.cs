// Stand-in for UnityEngine.Random (Unity engine random number generator); plain C# with Unity's semantics.
using System;

namespace UnityEngine
{
    // A xorshift128 generator, seeded from the clock; the same InitState seed always yields the same sequence.
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static uint s_X;
        private static uint s_Y;
        private static uint s_Z;
        private static uint s_W;

        static Random()
        {
            Seed(unchecked((int)(DateTime.UtcNow.Ticks ^ Environment.TickCount64 ^ Environment.ProcessId)));
        }

        public static void InitState(int seed)
        {
            lock (s_Lock)
            {
                Seed(seed);
            }
        }

        private static void Seed(int seed)
        {
            // splitmix64 expands the 32-bit seed into the 128-bit state.
            ulong z = unchecked((ulong)(uint)seed + 0x9E3779B97F4A7C15UL);
            s_X = (uint)SplitMix(ref z);
            s_Y = (uint)SplitMix(ref z);
            s_Z = (uint)SplitMix(ref z);
            s_W = (uint)SplitMix(ref z);
            if ((s_X | s_Y | s_Z | s_W) == 0)
            {
                s_W = 1;
            }
        }

        private static ulong SplitMix(ref ulong state)
        {
            unchecked
            {
                state += 0x9E3779B97F4A7C15UL;
                ulong z = state;
                z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
                z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
                return z ^ (z >> 31);
            }
        }

        private static uint NextUInt()
        {
            lock (s_Lock)
            {
                uint t = s_X ^ (s_X << 11);
                s_X = s_Y;
                s_Y = s_Z;
                s_Z = s_W;
                s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
                return s_W;
            }
        }

        // Uniform in [0, 1], both ends included.
        private static float NextFloat()
        {
            return (NextUInt() & 0x7FFFFFu) / 8388607f;
        }

        public static float value => NextFloat();

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloat();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            ulong span = (ulong)((long)maxExclusive - minInclusive);
            return (int)(minInclusive + (long)(NextUInt() % span));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = NextFloat() * 2f - 1f;
                float angle = NextFloat() * 2f * Mathf.PI;
                float r = MathF.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(MathF.Cos(angle) * r, MathF.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                return onUnitSphere * MathF.Cbrt(NextFloat());
            }
        }

        // Uniformly distributed rotation (Shoemake's method).
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = NextFloat();
                float u2 = NextFloat() * 2f * Mathf.PI;
                float u3 = NextFloat() * 2f * Mathf.PI;
                float a = MathF.Sqrt(1f - u1);
                float b = MathF.Sqrt(u1);
                return Quaternion.Normalize(new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3)));
            }
        }

        public static Quaternion rotation => rotationUniform;
    }
}
