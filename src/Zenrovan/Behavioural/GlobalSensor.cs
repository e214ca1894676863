/*
 * A Sensor that registers itself in a static dictionary under a serialized key object during
 * Awake, so other code can query its detections without a reference. A later sensor with the same
 * key replaces the earlier entry, and entries are never removed here. Each static lookup logs an
 * error and returns null for an unknown key.
 */
namespace Zenrovan.Behavioural
{
    using System.Collections.Generic;

    using UnityEngine;

    public class GlobalSensor : Sensor
    {
        /// <summary>
        /// Shared by every instance and kept across scene objects for the lifetime of the domain.
        /// </summary>
        private static Dictionary<Object, GlobalSensor> sensors = new Dictionary<Object, GlobalSensor>();

        [Tooltip("The key to access this trigger")]
        [SerializeField]
        private Object key;

        protected override void Awake()
        {
            base.Awake();
            sensors[key] = this;
        }

        public static IIdentity GetClosestInterest(Object key, Vector3 position)
        {
            if (sensors.ContainsKey(key))
            {
                InterestObject[] interests = sensors[key].Detections;

                float closestDistance = float.MaxValue;
                IIdentity closest = null;

                // A linear scan over the valid detections, measuring to each represented object's
                // transform; ties keep the earlier entry.
                for (int i = 0; i < sensors[key].DetectionCount; i++)
                {
                    float distance = Vector3.Distance(position, interests[i].identity.RepresentedObject.transform.position);

                    if (distance < closestDistance)
                    {
                        closest = interests[i].identity;
                        closestDistance = distance;
                    }
                }

                return closest;
            }
            else
            {
                Debug.LogError(key.name + " is not a key for any Global Sensors");
            }

            return null;
        }

        public static IIdentity GetPriorityInterest(Object key, bool incrementPriorityWithDistance = true)
        {
            if (sensors.ContainsKey(key))
            {
                // Delegates to the instance's own scoring, with the same distance flag.
                return sensors[key].GetPriorityInterest(incrementPriorityWithDistance);
            }
            else
            {
                Debug.LogError(key.name + " is not a key for any Global Sensors");
            }

            return null;
        }

        public static Sensor GetSensor(Object key)
        {
            if(sensors.ContainsKey(key))
            {
                return sensors[key];
            }
            else
            {
                Debug.LogError(key.name + " is not a key for any Global Sensors");
            }

            return null;
        }
    }
}
