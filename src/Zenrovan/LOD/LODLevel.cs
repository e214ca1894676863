/*
 * One distance band with enter and exit notifications, raised both as inspector UnityEvents and as
 * C# events. The first check after creation or a reset always reports the current state; later
 * checks fire only when the distance crosses into or out of the band.
 */
namespace Zenrovan.LOD
{
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class LODLevel
    {
        [Tooltip("Key used to access this lod")]
        public string key = "Key";
        [Range(0f, 10000f)]
        [Tooltip("The minimum distance that the target can be from this object to enable this LOD level")]
        public float minDistance;
        [Range(0f, 10000f)]
        [Tooltip("The max distance that the target can be from this object to enable this LOD level")]
        public float maxDistance = 100f;
        [Tooltip("The events to trigger when the level is entered")]
        public UnityEvent onLevelEnter;
        [Tooltip("The events to trigger when the level is exited")]
        public UnityEvent onLevelExit;

        protected bool active;
        private bool initialized;

        public event StateChanged OnEnter;
        public event StateChanged OnExit;

        public void Reset()
        {
            active = false;
            initialized = false;
        }

        /// <summary>
        /// With minDistance 0 and maxDistance 100, a distance of 100 is still inside and 100.1
        /// exits; both ends are inclusive.
        /// </summary>
        public void Check(float distance)
        {
            // The first call always fires enter or exit so listeners start from a known state.
            if (!initialized)
            {
                initialized = true;
                FullCheck(distance);
                return;
            }
            if (!active)
            {
                if (distance >= minDistance && distance <= maxDistance)
                {
                    EnterLOD();
                }
            }
            else if (distance < minDistance || distance > maxDistance)
            {
                ExitLOD();
            }
        }

        public void FullCheck(float distance)
        {
            // The two conditions are exact opposites, so exactly one of enter or exit fires on
            // every call.
            if (distance >= minDistance && distance <= maxDistance)
            {
                EnterLOD();
            }
            else if (distance < minDistance || distance > maxDistance)
            {
                ExitLOD();
            }
        }

        protected virtual void EnterLOD()
        {
            // Active is set before the events run so handlers already see the new state.
            active = true;
            onLevelEnter.Invoke();
            if (OnEnter != null)
            {
                OnEnter();
            }
        }

        protected virtual void ExitLOD()
        {
            active = false;
            onLevelExit.Invoke();
            if (OnExit != null)
            {
                OnExit();
            }
        }
    }
}
