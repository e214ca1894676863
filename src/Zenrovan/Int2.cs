/*
 * A serializable pair of integers with value equality, multiplication by an integer, and a hash
 * code consistent with that equality.
 */
namespace Zenrovan
{
    using UnityEngine;

    /// <summary>
    /// Holds two points of integer data
    /// </summary>
    [System.Serializable]
    public struct Int2
    {
        #region Args

        public int x;
        public int y;

        #endregion

        #region Constructors

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Int2(Vector2 vector2)
        {
            // Casting truncates toward zero, so (1.7, -1.7) becomes (1, -1).
            x = (int)vector2.x;
            y = (int)vector2.y;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Checks if an Int2 is equal to another Int2
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(Int2 a, Int2 b)
        {
            // Two values are equal only when both components match.
            if (a.x == b.x && a.y == b.y)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if an Int2 is not equal to another Int2
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(Int2 a, Int2 b)
        {
            if (a.x != b.x || a.y != b.y)
                return true;
            return false;
        }

        /// <summary>
        /// Multiplies the x and y value of the Int2 with the specified multiplier
        /// </summary>
        /// <param name="int2"></param>
        /// <param name="multiplier"></param>
        /// <returns></returns>
        public static Int2 operator *(Int2 int2, int multiplier)
        {
            // The struct arrives as a copy, so the caller's value is unchanged. Products past the
            // int range wrap in the default unchecked context.
            int2.x = int2.x * multiplier;
            int2.y = int2.y * multiplier;
            return int2;
        }

        public override bool Equals(object o)
        {
            // Anything that is not an Int2, null included, fails the unboxing cast, and the catch
            // returns false.
            try
            {
                return this == (Int2)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Combines the components with 17 and 23: (1, 2) gives 17*23+1 = 392, then 392*23+2 =
            // 9018. Equal values always hash alike, and overflow wraps.
            int hash = 17;

            hash = hash * 23 + x.GetHashCode();
            hash = hash * 23 + y.GetHashCode();

            return hash;
        }
        #endregion
    }
}
