/*
 * Splits updating in two: NewUpdate runs every frame, IntervalUpdate every updateInterval seconds,
 * both driven from this base's own Update so subclasses only override what they need.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Behaviour with a per frame update and a slower interval update </summary>
    public class FastBehaviour : MonoBehaviour
    {
        [SerializeField, Tooltip("The seconds between interval updates")]
        private float updateInterval = 0.1f;

        private float nextIntervalUpdate;

        private void Update()
        {
            NewUpdate();
            if (Time.time >= nextIntervalUpdate)
            {
                nextIntervalUpdate = Time.time + updateInterval;
                IntervalUpdate();
            }
        }

        /// <summary> Called every frame </summary>
        protected virtual void NewUpdate()
        {
        }

        /// <summary> Called every update interval </summary>
        protected virtual void IntervalUpdate()
        {
        }
    }
}
