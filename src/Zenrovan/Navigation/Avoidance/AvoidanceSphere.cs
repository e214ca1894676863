/*
 * A sphere probe that sweeps a sphere of the set radius forward each interval and rates danger
 * from the first non-trigger hit, on the same curve as the ray probe. This lets a wide obstacle,
 * or one slightly off the centre line, still register. Gizmos draw the sphere at the hit point, or
 * at the end of the calculated range when nothing is hit.
 */
using UnityEngine;

namespace Zenrovan.Navigation.Avoidance
{
    public class AvoidanceSphere : AvoidanceBase
    {
        [SerializeField, Tooltip("The radius of the casted sphere"), Header("Sphere")]
        private float radius = 1f;

        public float CalculatedRadius { get; private set; }

        private void OnDrawGizmos()
        {
            if (debug)
            {
                if (hit.collider != null)
                {
                    if (hit.distance < dangerRange)
                    {
                        Gizmos.color = Color.red;
                    }
                    else
                    {
                        Gizmos.color = Color.yellow;
                    }

                    Gizmos.DrawWireSphere(hit.point, CalculatedRadius);
                }
                else
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawWireSphere(transform.position + (transform.forward * CalculatedRange), CalculatedRadius);
                }
            }
        }

        protected override void IntervalUpdate()
        {
            var ray = default(Ray);
            ray.origin = transform.position;
            ray.direction = transform.forward;

            // CalculatedRadius is copied from radius each cast, so the gizmo draws the radius that
            // was actually swept last.
            CalculatedRadius = radius;
            if (Physics.SphereCast(ray, CalculatedRadius, out hit, CalculatedRange, layerMask, QueryTriggerInteraction.Ignore))
            {
                // Danger is 1 inside dangerRange and falls off quadratically to 0 at range. Here
                // hit.distance is how far the sphere travelled before touching, so a hit at 20
                // with range 25 and dangerRange 15 still gives 0.25.
                DangerLevel = Mathf.Pow(Mathf.Clamp01(1f - ((hit.distance - dangerRange) / (range - dangerRange))), 2);
            }
            else
            {
                DangerLevel = 0f;
            }
        }
    }
}
