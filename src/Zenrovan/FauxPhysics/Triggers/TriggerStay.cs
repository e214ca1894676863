/*
 * Fires onTriggerStay on each physics step that a filtered collider stays in the zone. It routes
 * whichever 3D or 2D stay callback matches is2D. With positionPerfect set, the object's position
 * must also lie inside the zone's bounds, so an object only overlapping the edge is ignored.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class TriggerStay : TriggerBase
    {
        [Tooltip("If the position of the object also needs to be inside the trigger")]
        [SerializeField]
        public bool positionPerfect;

        [SerializeField]
        [Tooltip("Methods to invoke when the trigger is entered")]
        public UnityComponentEvent onTriggerStay;

        /// <summary>
        /// The zone's collider, whose bounds serve the positionPerfect check.
        /// </summary>
        private Component trigger;

        private void Awake()
        {
            trigger = GetTrigger();
        }

        protected void OnTriggerStay(Collider collider)
        {
            if (!is2D)
            {
                OnStay(collider);
            }
        }

        protected void OnTriggerStay2D(Collider2D collider)
        {
            if (is2D)
            {
                OnStay(collider);
            }
        }
        protected virtual bool OnStay(Component collider)
        {
            if (debug)
            {
                print("Trigger stayed on " + name + " by " + collider.name + " and filtering = " + CheckFilters(collider.gameObject));
            }

            if (!CheckFilters(collider.gameObject))
            {
                return false;
            }

            if (positionPerfect)
            {
                if (is2D)
                {
                    Bounds triggerBounds = ((Collider2D)trigger).bounds;
                    // In 2D the test point is the collider's own position.
                    bool inside = triggerBounds.Contains((Vector2)collider.transform.position);
                    if (!inside)
                    {
                        return false;
                    }
                }
                else
                {
                    Bounds triggerBounds = ((Collider)trigger).bounds;
                    // In 3D the root's position is tested, so a child collider counts only when
                    // its root lies within the zone's bounds.
                    bool inside = triggerBounds.Contains(collider.transform.root.position);
                    if (!inside)
                    {
                        return false;
                    }
                }
            }

            onTriggerStay.Invoke(collider);
            return true;
        }
    }
}
