/*
 * Formatting straight into a StringBuilder that a display reuses.
 */
using System;
using System.Text;

namespace Zenrovan.Utility
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends the value written by the format, as string.Format writes it
        /// </summary>
        public static StringBuilder ConcatFormat<A>(this StringBuilder builder, string format, A value)
            where A : IConvertible
        {
            return builder.AppendFormat(format, value);
        }
    }
}
