/*
 * Abstract key-value memory mapping string keys to boxed values. GetMemory<T> returns default(T)
 * for a missing key and throws when the stored value cannot be cast to T. The Type overload builds
 * a new instance for a missing key, which throws for types without a public parameterless
 * constructor. Every set and Reset raises onMemorySet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Behavioural
{
    /// <summary> Serves as a long term memory machine that allows input of memory states </summary>
    public abstract class AIMachine : MonoBehaviour
    {
        /// <summary> Check if we should DEBUG the debug summary </summary>
        [Tooltip("If we should debug this object"), SerializeField]
        protected bool debug = false;

        /// <summary> The dictionary that contains deposited memories </summary>
        protected Dictionary<string, object> memory = new Dictionary<string, object>();
        /// <summary>
        /// Raised with no arguments, so listeners are not told which key changed.
        /// </summary>
        public event StateChanged onMemorySet;

        /* METHODS */
        /// <summary> Retrieve a memory from the memory container </summary>
        /// <param name="key"> The key by wich the memory is remembered </param>
        /// <returns> Latest value of inputted type </returns>
        public T GetMemory<T>(string key)
        {
            // Get input
            object input;
            // Return the T value if we are a match
            return memory.TryGetValue(key, out input) ? (T)input : default;
        }

        /// <summary> Retrieve a memory from the memory container </summary>
        /// <param name="key"> The key by wich the memory is remembered </param>
        /// <param name="type"> The type to convert the memory to </param>
        /// <returns> Latest value of inputted type </returns>
        public System.Object GetMemory(string key, Type type)
        {
            // Get input
            object input;
            // Return the T value if we are a match
            return memory.TryGetValue(key, out input) ? input : Activator.CreateInstance(type);
        }

        /// <summary> Set a memory of T type in the given key </summary>
        /// <param name="key"> The key of the memory </param>
        /// <param name="value"> The actual outter value </param>
        public void SetMemory<T>(string key, T value)
        {
            // Set memory
            memory[key] = value;

            // Invoke state changed event
            if (onMemorySet != null) onMemorySet();
        }

        /// <summary>
        /// Stores a boxed bool, to be read back with GetMemory&lt;bool&gt;.
        /// </summary>
        public void SetBoolTrue(string key) => SetMemory(key, true);

        public void SetBoolFalse(string key) => SetMemory(key, false);

        /// <summary>
        /// A missing key reads as 0, so the first increment stores 1.
        /// </summary>
        public void IncrementInt(string key) => SetMemory(key, GetMemory<int>(key) + 1);

        /// <summary>
        /// A missing key reads as 0, so the first decrement stores -1.
        /// </summary>
        public void DecrementInt(string key) => SetMemory(key, GetMemory<int>(key) - 1);

        public void Reset()
        {
            memory.Clear();
            // Raised even when the memory was already empty.
            if (onMemorySet != null) onMemorySet();
        }
    }
}
