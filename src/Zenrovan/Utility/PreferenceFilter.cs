/*
 * Tests a list of player-preference conditions and raises onPass only if every one holds,
 * otherwise onFail. It checks once in Awake when checkOnAwake is set, and again whenever
 * CheckFilter is called. Each Filter reads PlayerPrefs under its key, using the getter that
 * matches the runtime type of its DynamicValue, and compares the result with that value.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Utility
{
    /// <summary>
    /// Allows disabling of objects based on a player preference
    /// </summary>
    public class PreferenceFilter : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The filters used to check player prefs")]
        private Filter[] filters;
        [SerializeField]
        [Tooltip("Events to invoke when the filer passes")]
        public UnityEvent onPass;
        [SerializeField]
        [Tooltip("Events to invoke when the filer fails")]
        public UnityEvent onFail;

        [SerializeField]
        [Tooltip("If we should check the preference from the awake method")]
        private bool checkOnAwake = true;
        // Use this for initialization
        void Awake()
        {
            if(checkOnAwake)
            {
                CheckFilter();
            }
        }

        /// <summary>
        /// Checks the filter and invokes the correct event
        /// </summary>
        public void CheckFilter()
        {
            // Stops at the first failing filter, so onFail fires at most once and later filters
            // are not evaluated; an empty array passes and raises onPass.
            for(int i = 0; i < filters.Length; i++)
            {
                if (!filters[i].FilterPass)
                {
                    onFail.Invoke();
                    return;
                }
            }
            onPass.Invoke();
        }

        /// <summary>
        /// A valid boolean for player prefs
        /// </summary>
        [System.Serializable]
        class Filter
        {
            [SelectedTypes(typeof(bool), typeof(int), typeof(float), typeof(string))]
            [SerializeField]
            public DynamicValue value;
            [SerializeField]
            public ComparisonMode compareMode;
            /// <summary>
            /// Read from PlayerPrefs only, whichever store PreferenceControl writes to.
            /// </summary>
            public string key = "Key";

            /// <summary>
            /// The runtime type of the stored value picks the PlayerPrefs getter; any type other
            /// than the four listed makes the filter fail.
            /// </summary>
            public bool FilterPass
            {
                get
                {
                    if (value.Value is bool)
                    {
                        // For booleans compareMode is not used: a non-zero stored int counts as
                        // true and must equal the expected value.
                        return (PlayerPrefs.GetInt(key) != 0) == (bool)value.Value;
                    }
                    else if (value.Value is int)
                    {
                        return value.Compare(PlayerPrefs.GetInt(key), compareMode); 
                    }
                    else if (value.Value is float)
                    {
                        return value.Compare(PlayerPrefs.GetFloat(key), compareMode);
                    }
                    else if (value.Value is string)
                    {
                        // Exact, case-sensitive string equality; compareMode is not used for
                        // strings.
                        return PlayerPrefs.GetString(key).Equals((string)value.Value);
                    }
                    return false;
                }
            }
        }
    }
}
