/*
 * A scriptable asset that keeps key and value pairs in two forms. The serialized list of
 * Information entries is what Unity saves, and a runtime dictionary serves lookups.
 * OnAfterDeserialize rebuilds the dictionary from the list after loading. Initialize goes the
 * other way and rebuilds the list from a supplied dictionary. Each value is wrapped in a
 * DynamicValue, so only the types it supports can be stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Zenrovan.Serialization;

namespace Zenrovan
{
    /// <summary>
    /// A scriptable object reference that can store key value pair data
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Data Dictionary")]
    public class DataDictionary : Key, ISerializationCallbackReceiver
    {
        /// <summary>
        /// All of the stored information
        /// </summary>
        [Tooltip("All of the stored information")]
        [SerializeField]
        List<Information> data = new List<Information>();
        /// <summary>
        /// All of the key:value pairs
        /// </summary>
        protected Dictionary<string, object> dictionary = new Dictionary<string, object>();
        /// <summary>
        /// Initialize the dictionary with the stored information
        /// </summary>
        /// <param name="set">The stored set of information</param>
        public void Initialize(Dictionary<string, object> set)
        {
            // The given dictionary is kept by reference rather than copied, so later changes to it
            // show up in lookups but not in the saved list.
            this.dictionary = set; // set our dictionary
            data.Clear(); // clear information
            foreach (var item in dictionary) // go through the dictionary
            { 
                // Wrapping in DynamicValue throws on an unsupported type, which leaves the list
                // only partly filled.
                data.Add(new Information(item.Key, item.Value)); // add the information
            }
        }
        /// <summary>
        /// Required interface, does nothing
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
        }
        /// <summary>
        /// On script loaded, add information
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            // Clearing first lets repeated deserialization start from an empty dictionary.
            dictionary.Clear(); // clear our dictionary
            for (int i = 0; i < data.Count; i++) // go through our stored information
            {
                // Renamed duplicate keys are written back into the list, so the saved data keeps
                // the unique name.
                data[i].key = CheckKey(data[i].key);
                // Value is read through DynamicValue, which rebuilds the object from its stored
                // form.
                dictionary.Add(data[i].key, data[i].value.Value); // add our information
            }
        }
        /// <summary>
        /// Get a value from the dictionary
        /// </summary>
        /// <typeparam name="T">The cast to type</typeparam>
        /// <param name="key">The key to get the value with</param>
        /// <returns>The value at the key</returns>
        public T Get<T>(string key, T defaultValue = default(T))
        {
            if (dictionary.ContainsKey(key)) // if our dictionary contains and element for the specified key
            {
                // The cast throws if the stored value is not a T; it does not convert between
                // types.
                return (T)dictionary[key];
            }
            else // if it does not
            {
                // A missing key returns defaultValue, and the warning is logged only when debug is
                // set.
                if (debug) Debug.LogWarning(name + " does not contain a value with key " + key);
                return defaultValue; // return noting
            }
        }
        /// <summary>
        /// Fix a key that is used twice
        /// </summary>
        /// <param name="key">The key to fix</param>
        /// <returns>The fixed key</returns>
        string CheckKey(string key)
        {
            if (dictionary.ContainsKey(key)) // if the key has been used
            {
                // Adding 1 to a string appends the text 1, so a repeated key speed becomes speed1,
                // then speed11 if that is also taken.
                key += 1; // add an incrememnt to it
                return CheckKey(key);
            }
            return key; // else return the key
        }
        /// <summary>
        /// Used to store specific information about an object
        /// </summary>
        [System.Serializable]
        public class Information
        {
            /// <summary>
            /// Setup information
            /// </summary>
            /// <param name="key">The key to set</param>
            /// <param name="value">The value to set</param>
            public Information(string key, object value)
            {
                this.key = key;
                // DynamicValue records the value's type so the value can be restored after
                // loading.
                this.value = new DynamicValue(value);
            }
            /// <summary>
            /// the key to retrieve stored information
            /// </summary>
            public string key;
            /// <summary>
            /// The information to store
            /// </summary>
            public DynamicValue value;
        }
    }
}
