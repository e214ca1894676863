/*
 * Collects key/value pairs for one analytics event in a single dictionary and sends them as a
 * Unity Analytics custom event named after this asset. A send happens when the key named by
 * sendAnalytic is set, when the app loses focus if sendOnFocusLost is on, or when Send is called
 * directly. The data is not emptied after sending, so values keep building up until Clear runs on
 * scene start, if that option is enabled. Failure codes from each send are logged as errors; other
 * results are logged, with the full payload, only in debug mode.
 */
using Zenrovan.SceneUtility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Zenrovan.AnalyticData
{
    [CreateAssetMenu(menuName = "Scriptable Object/Analytics/Analytics Manager")]
    public class AnalyticsManager : ScriptableObject
    {
        /// <summary>
        /// Keys are usually CustomAnalytics asset names; setting an existing key overwrites its
        /// value.
        /// </summary>
        private Dictionary<string, object> data = new Dictionary<string, object>();
        [Tooltip("If we should debug this object")]
        [SerializeField]
        protected bool debug;
        [Tooltip("The scene controls to obtain scene information")]
        [SerializeField]
        private SceneControls sceneControls;
        [Tooltip("If we should include the current scene name in the data")]
        [SerializeField]
        private bool addSceneName;
        [Tooltip("Clear the data on scene start")]
        [SerializeField]
        private bool clearOnSceneStart;
        [Tooltip("Which analytic will trigger a send")]
        [SerializeField]
        [Header("Send Events")]
        private string sendAnalytic;
        [Tooltip("If we should send once the app loses focus")]
        [SerializeField]
        private bool sendOnFocusLost;
        private const int CHAR_LIMIT = 500;
        private const int ITEM_LIMIT = 10;
        private const string EDITOR_POSTFIX = " (Editor)";
        /// <summary>
        /// Dictionary key under which Send stores the current scene name when addSceneName is on.
        /// </summary>
        private const string NAME_KEY = "Scene Name";

        /// <summary>
        /// The subscriptions depend on both flags at this moment, and OnDestroy removes them using
        /// the same flags, so the flags must not change in between.
        /// </summary>
        private void Awake()
        {
            if (this.clearOnSceneStart)
            {
                SceneControls.onSceneStart += new StateChanged(this.Clear);
            }

            if (this.sendOnFocusLost)
                ApplicationManager.onLostFocus += new StateChanged(this.Send);
        }

        private void OnDestroy()
        {
            if (this.clearOnSceneStart)
            {
                // Removing a fresh delegate works because delegates compare equal when their
                // target and method match.
                SceneControls.onSceneStart -= new StateChanged(this.Clear);
            }

            if (this.sendOnFocusLost)
                ApplicationManager.onLostFocus -= new StateChanged(this.Send);
        }

        /// <summary>
        /// The debug parameter only controls this log line and is separate from the debug field.
        /// </summary>
        public void SetData(string key, object value, bool debug = false)
        {
            if (debug)
                Debug.Log("Setting value " + key + " for analytic " + this.name + " to " + value);
            this.data[key] = value;
            // The check runs after the value is stored, so the key that triggers a send is itself
            // part of the sent event.
            this.CheckData(key);
        }

        /// <summary>
        /// A missing key returns default(T), such as 0 for int or null for string. A stored value
        /// of another type throws on the cast; for example, a boxed float read as int throws.
        /// </summary>
        public T GetData<T>(string key)
        {
            if (this.data.ContainsKey(key))
                return (T) this.data[key];
            return default (T);
        }

        public void Send()
        {
            // Written just before every send, so the event always carries the scene that is
            // current at send time.
            if (this.addSceneName)
                this.data[NAME_KEY] = this.sceneControls.CurrentScene.Name;
            // The asset's own name becomes the event name, and the whole dictionary becomes its
            // parameters.
            this.MonitorResult(Analytics.CustomEvent(this.name, this.data));
        }

        private void MonitorResult(AnalyticsResult result)
        {
            switch (result)
            {
                // These results count as failures and are always logged as errors, even when debug
                // is off.
                case AnalyticsResult.NotInitialized:
                case AnalyticsResult.AnalyticsDisabled:
                case AnalyticsResult.TooManyItems:
                case AnalyticsResult.SizeLimitReached:
                case AnalyticsResult.TooManyRequests:
                case AnalyticsResult.InvalidData:
                case AnalyticsResult.UnsupportedPlatform:
                    Debug.LogError(this.name + " sending analytics error:\n" + result.ToString());
                    break;
                // Any other result, such as Ok, is logged only when debug is on, together with
                // every key and value.
                default:
                    if (!this.debug)
                        break;
                    this.LogAnalytic(this.name + " sent analytics with message: " + result.ToString() + "\n");
                    break;
            }
        }

        private void CheckData(string analytic)
        {
            // Exact, case-sensitive string equality against the configured key.
            if (!(analytic == this.sendAnalytic))
                return;
            this.Send();
            if (!this.debug)
                return;
            Debug.Log("Sending " + this.name + " analytic because we received an analytic matching " + this.sendAnalytic);
        }

        private void LogAnalytic(string prefix)
        {
            // Builds one multi-line message, for example "X sent analytics with message: Ok\nA =
            // 3\nB = text\n".
            foreach (KeyValuePair<string, object> keyValuePair in this.data)
                prefix = prefix + keyValuePair.Key + " = " + keyValuePair.Value + "\n";
            Debug.Log(prefix);
        }

        private void Clear()
        {
            this.data.Clear();
        }
    }
}
