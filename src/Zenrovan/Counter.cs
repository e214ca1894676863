/*
 * Tracks an integer count. After every Increment or Decrement it raises its change event, followed
 * by its zeroed event whenever the count is at or below zero.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
namespace Zenrovan {
    /// <summary>
    /// Keeps count based on its call commands. Has the ability to invoke different events when the count hits zero
    /// </summary>
    [Serializable]
    public class Counter : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Methods to invoke when the counter changes")]
        [Header("Events")]
        public UnityIntEvent onCounterChanged;
        [SerializeField]
        [Tooltip("Methods to invoke when the counter is zeroed")]
        public UnityEvent onCounterZeroed;

        /// <summary>
        /// The count
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Call when an element is added to the counter
        /// </summary>
        public void Increment()
        {
            // Setting Count directly bypasses CheckCounter and raises neither event.
            Count += 1;
            CheckCounter();
        }
        /// <summary>
        /// Call when an elements should be added to the counter
        /// </summary>
        /// <param name="increment"></param>
        public void Increment(int increment)
        {
            // Negative increments are accepted and can drive the count to zero or below.
            Count += increment;
            CheckCounter();
        }
        /// <summary>
        /// Invokes when an element needs to be removed from the count
        /// </summary>
        public void Decrement()
        {
            Count -= 1;
            CheckCounter();
        }
        /// <summary>
        /// Invokes when the counter has been changed
        /// </summary>
        private void CheckCounter()
        {
            // The change event fires before the zeroed event, so its listeners see the new count
            // first.
            onCounterChanged.Invoke(Count);
            // The check is not only for reaching zero: from 0, a further Decrement to -1 raises
            // the zeroed event again.
            if(Count <= 0) // if we are at zero
            {
                onCounterZeroed.Invoke(); // invoke
            }
        }
    }
}
