/*
 * Represents one named analytic whose value is written, under this asset's name, into every
 * AnalyticsManager in the array. The Set overloads overwrite the value. Increment and Append read
 * each manager's current value and write it back, so the managers can hold different totals.
 * StartTimer and EndTimer store the elapsed Time.time between them. Every write goes through
 * AnalyticsManager.SetData, so it can trigger that manager's send.
 */
using UnityEngine;

namespace Zenrovan.AnalyticData
{
    [CreateAssetMenu(menuName = "Scriptable Object/Analytics/Custom Analytics")]
    public class CustomAnalytics : ScriptableObject
    {
        [Tooltip("If we should debug this object")]
        [SerializeField]
        protected bool debug;
        [Tooltip("The manager to use for analytics")]
        [SerializeField]
        protected AnalyticsManager[] analyticsManagers;
        private float timerStart;
        private float timerEnd;

        /// <summary>
        /// Gives a meaningful value only after EndTimer follows StartTimer; for example, a start at
        /// 2.0 and an end at 5.5 give 3.5 seconds.
        /// </summary>
        public float Timer
        {
            get
            {
                return this.timerEnd - this.timerStart;
            }
        }

        public void Set(bool value)
        {
            this.SetData(value);
        }

        public void Set(int value)
        {
            this.SetData(value);
        }

        public void Set(float value)
        {
            this.SetData(value);
        }

        public void Set(string value)
        {
            this.SetData(value);
        }

        public void Increment()
        {
            this.Increment(1);
        }

        public void Increment(int amount)
        {
            for (int index = 0; index < this.analyticsManagers.Length; ++index)
                this.analyticsManagers[index].SetData(this.name, this.analyticsManagers[index].GetData<int>(this.name) + amount, false);
        }

        public void Increment(float amount)
        {
            for (int index = 0; index < this.analyticsManagers.Length; ++index)
                this.analyticsManagers[index].SetData(this.name, this.analyticsManagers[index].GetData<float>(this.name) + amount, false);
        }

        public void Append(string value)
        {
            for (int index = 0; index < this.analyticsManagers.Length; ++index)
                this.analyticsManagers[index].SetData(this.name, this.analyticsManagers[index].GetData<string>(this.name) + value, false);
        }

        public void StartTimer()
        {
            // Time.time is scaled game time, so time while the time scale is 0 is not counted.
            this.timerStart = Time.time;
            if (!this.debug)
                return;
            Debug.Log(this.name + " timer started");
        }

        public void EndTimer()
        {
            this.timerEnd = Time.time;
            // The elapsed seconds are stored as a float in every manager, replacing any earlier
            // value.
            this.SetData(this.Timer);
            if (!this.debug)
                return;
            Debug.Log(this.name + " timer ended");
        }

        protected void SetData(object value)
        {
            for (int index = 0; index < this.analyticsManagers.Length; ++index)
                this.analyticsManagers[index].SetData(this.name, value, false);
        }
    }
}
