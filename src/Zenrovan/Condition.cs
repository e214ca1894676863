/*
 * A serializable test of a keyed value: the value stored here is compared with a given one in the
 * chosen mode, the same way PreferenceFilter compares its values.
 */
using System;
using UnityEngine;

namespace Zenrovan
{
    /// <summary> A comparison against the value under a key </summary>
    [Serializable]
    public class Condition
    {
        [SerializeField, Tooltip("The key of the value to test")]
        protected string key;
        [SerializeField, Tooltip("The value to compare with")]
        protected DynamicValue value;
        [SerializeField, Tooltip("How to compare")]
        protected ComparisonMode compareMode;

        /// <summary> If the given value passes the comparison </summary>
        protected bool Compare(object check)
        {
            return value.Compare(check, compareMode);
        }
    }
}
