/*
 * An inspector attribute that records a field name together with either one value and a comparison
 * mode, or a list of values; it only stores these settings.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary>
    /// Display and attribute in the inspector if another attribute is set to the specified value
    /// </summary>
    public class DisplayIfAttribute : PropertyAttribute
    {
        /// <summary>
        /// Setup with specified field
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <param name="value">The value to check it for</param>
        /// <param name="compareMode">How to compare</param>
        public DisplayIfAttribute(string field, object value, ComparisonMode compareMode) 
        {
            // This form leaves values null, so the single value and mode are the only settings.
            this.field = field;
            this.value = value;
            this.compareMode = compareMode;
        }
        /// <summary>
        /// Display if the specified field is equal to any of the values
        /// </summary>
        /// <param name="field">The field to check</param>
        /// <param name="values">Values to check for</param>
        public DisplayIfAttribute(string field, params object[] values)
        {
            // This form leaves value null and compareMode at its default.
            this.field = field;
            this.values = values;
        }

        /// <summary>
        /// The field to monitor
        /// </summary>
        private string field;
        /// <summary>
        /// The value to monitor
        /// </summary>
        private object value;
        /// <summary>
        /// The list of values to monitor
        /// </summary>
        private object[] values;
        /// <summary>
        /// How to compare
        /// </summary>
        private ComparisonMode compareMode;
    }
}
