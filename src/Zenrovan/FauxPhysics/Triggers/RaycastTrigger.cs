/*
 * Casts a ray every physics step from raycastPoint along its forward axis (its right axis in 2D,
 * where forward points out of the plane), up to raycastLength.
 * The cast is 2D or 3D depending on is2D and is limited by layerFilter. If the first collider hit
 * also passes the base filters, OnRaycastHit fires with it. It fires on every step that the ray
 * keeps hitting, not just the first.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class RaycastTrigger : TriggerBase
    {
        [Tooltip("The point from which we will raycast")]
        [SerializeField]
        private Transform raycastPoint;

        [Tooltip("The length of our raycast")]
        [SerializeField]
        private float raycastLength = 1;

        [Tooltip("Methods to invoke whent the raycast hits something")]
        [SerializeField]
        public UnityComponentEvent OnRaycastHit;

        private void FixedUpdate()
        {
            if (is2D)
            {
                // In 2D the forward axis points out of the plane, so the ray goes along the right axis.
                RaycastHit2D rh2D = Physics2D.Raycast(raycastPoint.position, raycastPoint.right, raycastLength, (int)layerFilter);
                if (rh2D)
                {
                    if (CheckFilters(rh2D.collider.gameObject))
                    {
                        OnRaycastHit.Invoke(rh2D.collider);
                    }
                }
            }
            else
            {
                Ray ray = new Ray(raycastPoint.position, raycastPoint.forward);
                // Only the nearest hit is checked; if it fails the filters, colliders further
                // along the ray are not tried.
                if (Physics.Raycast(ray, out RaycastHit hit, raycastLength, (int)layerFilter))
                {
                    if (CheckFilters(hit.collider.gameObject))
                    {
                        OnRaycastHit.Invoke(hit.collider);
                    }
                }
            }
        }
    }
}
