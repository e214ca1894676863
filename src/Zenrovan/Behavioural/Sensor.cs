/*
 * Periodically scans a sphere or oriented box for colliders on the interest layers and orders them
 * by distance from the sensor. It fills Detections with the identities it keeps, and
 * DetectionCount says how many leading entries are valid. With a non-empty interests list, an
 * identity is kept only if it passes every filter and matches an interest entity, taking that
 * interest's value. With an empty list, any identity is kept with value 0. After each scan,
 * OnInterestFound is raised if anything was kept, and the priority and closest queries read what
 * the last scan left.
 */
namespace Zenrovan.Behavioural
{
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;

    public class Sensor : FastBehaviour, ISensor
    {
        private enum Shape
        {
            SPHERE, BOX
        }

        [SerializeField]
        [Tooltip("If we should debug this component")]
        private bool debug;

        [Tooltip("The shape of the sensor area")]
        [SerializeField]
        [Header("Size")]
        private Shape shape;

        [Tooltip("The range that the interests get checked at")]
        [DisplayIf("shape", Shape.SPHERE)]
        [SerializeField]
        private float radius = 10.0f;

        [Tooltip("The range that the interests get checked at")]
        [SerializeField]
        [DisplayIf("shape", Shape.BOX)]
        private Vector3 boxExtends = new Vector3(10, 10, 10);

        [Tooltip("The interests to look out for, ie. food/friends")]
        [SerializeField]
        [Header("Interests")]
        private List<Interest> interests;

        [SerializeField]
        private Object[] interestFilterObjects;

        [Tooltip("The layers to monitor for interests")]
        [SerializeField]
        private LayerMask interestMask;

        [Tooltip("The tags to filter by")]
        [SerializeField]
        private string tagMask;

        [Tooltip("The max amount of interests to track")]
        [SerializeField]
        private int maxInterests = 100;

        /// <summary>
        /// Both arrays are sized from maxInterests in Awake; the physics query drops colliders
        /// beyond that count.
        /// </summary>
        private Collider[] sensorResults;
        private IGameObjectFilter[] interestFilters;

        public int DetectionCount { get; private set; }
        public InterestObject[] Detections { get; private set; }

        public event StateChanged OnInterestFound;

        protected virtual void Awake()
        {
            Detections = new InterestObject[maxInterests];
            sensorResults = new Collider[maxInterests];
            OnValidate();
        }

        private void OnValidate()
        {
            this.interestFilters = this.interestFilterObjects.Validate<IGameObjectFilter>();
        }

        protected override void IntervalUpdate()
        {
            Monitor();
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.white;

            if (shape == Shape.SPHERE)
            {
                Gizmos.DrawWireSphere(transform.position, this.radius);
            }
            else
            {
                // boxExtends are half extents, the same ones the box query uses, so the drawn size
                // doubles them.
                Gizmos.DrawWireCube(transform.position, boxExtends*2);
            }
        }

        public void AddInterests(Interest[] likes)
        {
            // Appends to the serialized list, so later scans start matching the new entities.
            this.interests.AddRange(likes);
        }

        public int InterestCount(Entity entity)
        {
            return this.interests.Count(item => item.entity == entity);
        }

        public bool IsMonitoringIdentity(IIdentity identity)
        {
            // Looks only at the valid prefix and matches on the represented object, not the
            // identity instance.
            return this.Detections.Take(DetectionCount).Any(item => item.identity.RepresentedObject == identity.RepresentedObject);
        }

        public IIdentity GetPriorityInterest(bool incrementPriorityWithDistance = true)
        {
            IIdentity priority = null;
            int currentPriority = 0;
            // The bonus starts at the array length and drops by one per non-null entry, so earlier
            // entries score higher. With length 100, an entry of value 0 scores 99 and the next,
            // of value 5, scores 98+5=103, so the second wins.
            int index = Detections.Length;

            for (int i = 0; i < DetectionCount; i++)
            {
                if (Detections[i].identity.RepresentedObject != null)
                {
                    index--;

                    if (incrementPriorityWithDistance)
                    {
                        if (currentPriority < index + Detections[i].value)
                        {
                            priority = Detections[i].identity;
                            currentPriority = index + Detections[i].value;
                        }
                    }
                    else if (currentPriority < Detections[i].value)
                    {
                        priority = Detections[i].identity;
                        currentPriority = Detections[i].value;
                    }
                }
            }

            return priority;
        }

        public IIdentity GetClosestInterest()
        {
            // Relies on the last scan's order, so slot 0 is the first kept entry; it holds a null
            // identity when nothing was kept.
            if (Detections.Length > 0)
            {
                return Detections[0].identity;
            }
            return null;
        }

        private void Monitor()
        {
            // The scan must come first so the event sees the fresh count.
            CheckRangeForInterestItems(interests);
            MonitorInterests();
        }

        private bool MonitorInterests()
        {
            if (this.interests != null && Detections != null)
            {
                // Returns true only when something was kept and at least one subscriber exists.
                if (DetectionCount > 0)
                {
                    if (OnInterestFound != null)
                    {
                        OnInterestFound();

                        if(debug)
                        {
                            print("Interest found nearby " + gameObject.name + ", found an object of interest!");
                        }

                        return true;
                    }
                }
            }
            else if(debug)
            {
                print(this.gameObject.name + " does not have any interests to monitor");
            }

            return false;
        }

        private void GetLocalCollidersSphere()
        {
            // For now this holds the raw collider count; CheckRangeForInterestItems later
            // overwrites it with the number kept.
            DetectionCount = Physics.OverlapSphereNonAlloc(transform.position, radius, sensorResults, interestMask);
        }

        private void GetLocalCollidersBox()
        {
            DetectionCount = Physics.OverlapBoxNonAlloc(transform.position, this.boxExtends, sensorResults, transform.rotation, this.interestMask);
        }

        private void CheckRangeForInterestItems(List<Interest> interestTypes)
        {
            int interestNum = 0;

            if(this.shape == Shape.SPHERE)
            {
                GetLocalCollidersSphere();
            }
            else
            {
                GetLocalCollidersBox();
            }

            // Entries are kept in this order, which GetPriorityInterest and GetClosestInterest
            // rely on.
            sensorResults.SortByDistanceFromPosition(this.transform.position, true, DetectionCount);

            for (int i = 0; i < DetectionCount; i++)
            {
                if (!sensorResults[i])
                {
                    return;
                }

                // Skips colliders whose tag equals tagMask; an empty tagMask turns the check off.
                if (!string.IsNullOrEmpty(tagMask) && sensorResults[i].CompareTag(tagMask))
                {
                    continue;
                }

                IIdentity identity = sensorResults[i].GetComponent<IIdentity>();

                if (interests.Count > 0)
                {
                    if (FilterInterest(identity, interestNum))
                    {
                        // interestNum grows only when an entry is kept, so Detections stays packed
                        // without gaps.
                        interestNum++;
                    }
                }
                else if (identity != null)
                {
                    AddInterest(identity, interestNum);
                    interestNum++;
                }
            }

            // Clears slots left from earlier scans, so nothing stale sits past the new count.
            System.Array.Clear(this.Detections, interestNum, this.Detections.Length - interestNum);
            DetectionCount = interestNum;
        }

        private bool FilterInterest(IIdentity item, int index)
        {
            // The sensor's own object is never kept, and the first matching interest entry
            // supplies the priority.
            if(item != null && item.RepresentedObject != this.gameObject)
            {
                for (int i = 0; i < this.interestFilters.Length; i++)
                {
                    if (!this.interestFilters[i].IsInteresting(item.RepresentedObject))
                    {
                        return false;
                    }
                }

                for (int i = 0; i < interests.Count; i++)
                {
                    Interest interest = interests[i];

                    if (interest.entity.IsEntity(item.Key))
                    {
                        AddInterest(item, index, interests[i].value);
                        return true;
                    }
                }
            }

            return false;
        }

        private void AddInterest(IIdentity item, int index, int priority = 0)
        {
            this.Detections[index].identity = item;
            this.Detections[index].value = priority;

            if (debug)
            {
                print(gameObject.name + " is now monitoring a new interest called " + item.RepresentedObject.name);
            }
        }
    }
}
