/*
 * Combines several Trigger zones into one occupied or clear state. Every frame it asks each active
 * trigger whether anything intersects. It fires onIntersect when the group goes from clear to
 * occupied, and onNotIntersect on the way back. ManualCheckIntersecting runs the same test on
 * demand but fires the matching event every time. The answer comes from each trigger's monitored
 * list, so those triggers need monitoring on.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class TriggerGroup : MonoBehaviour
    {
        [Tooltip("If we should find all the triggers under the root object")]
        [SerializeField]
        private bool autoFindTriggers;

        [Tooltip("All of the triggers for the collection")]
        [SerializeField]
        private Trigger[] triggers;

        [Tooltip("Methods to invoke when at least one object intersects")]
        public UnityEvent onIntersect;

        [Tooltip("Methods to invoke when no objects intersect")]
        public UnityEvent onNotIntersect;

        private bool intersecting = false;

        private void Awake()
        {
            if (autoFindTriggers)
            {
                // Searches the whole hierarchy under the root, inactive objects included, and
                // replaces the inspector list.
                triggers = transform.root.GetComponentsInChildren<Trigger>(true);
            }
        }

        private void Update()
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                // The first intersecting trigger ends the scan. The flag makes onIntersect fire
                // once per change of state, not every frame.
                if (triggers[i].gameObject.activeInHierarchy && triggers[i].IsIntersecting())
                {
                    if (!intersecting)
                    {
                        intersecting = true;
                        onIntersect.Invoke();
                    }

                    return;
                }
            }

            if (intersecting)
            {
                intersecting = false;
                onNotIntersect.Invoke();
            }
        }

        public void ManualCheckIntersecting()
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                // Unlike Update, this fires whatever the previous state was, so listeners hear the
                // current state even when it has not changed.
                if (triggers[i].gameObject.activeInHierarchy && triggers[i].IsIntersecting())
                {
                    intersecting = true;
                    onIntersect.Invoke();

                    return;
                }
            }

            intersecting = false;
            onNotIntersect.Invoke();
        }
    }
}
