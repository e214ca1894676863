/*
 * An integer 3D coordinate that can be built from a Vector3, compared, scaled and used as a
 * dictionary or set key through its value-based equality and hash.
 */
namespace Zenrovan
{
    using UnityEngine;
    using System;

    [Serializable]
    public struct Int3
    {
        public int x, y, z;

        public Int3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Int3(Vector3 vector3)
        {
            // The casts truncate toward zero, so (1.9, -1.9, 0.5) becomes (1, -1, 0).
            x = (int)vector3.x;
            y = (int)vector3.y;
            z = (int)vector3.z;
        }

        public static bool operator ==(Int3 a, Int3 b)
        {
            return (a.x == b.x) && (a.y == b.y) && (a.z == b.z);
        }

        public static bool operator !=(Int3 a, Int3 b)
        {
            return (a.x != b.x) || (a.y != b.y) || (a.z != b.z);
        }

        /// <summary>
        /// The struct arrives as a copy, so changing its fields here leaves the caller's value
        /// untouched.
        /// </summary>
        public static Int3 operator *(Int3 int3, int multiplier)
        {
            int3.x = int3.x * multiplier;
            int3.y = int3.y * multiplier;
            int3.z = int3.z * multiplier;
            return int3;
        }

        public override bool Equals(object o)
        {
            // Any object that is not an Int3 makes the unboxing cast throw, which is caught and
            // reported as not equal.
            try { return (Int3)o == this; }
            catch { return false; }
        }

        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing; for (1, 2, 3) the hash works out to 207417.
            unchecked
            {
                int hash = 17;

                hash = hash * 23 + this.x.GetHashCode();
                hash = hash * 23 + this.y.GetHashCode();
                hash = hash * 23 + this.z.GetHashCode();

                return hash;
            }
        }
    }

}
