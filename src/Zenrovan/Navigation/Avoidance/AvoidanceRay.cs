/*
 * A ray probe that casts straight along its forward axis each interval and turns the distance to
 * the first non-trigger hit into a danger level from 0 to 1. It can also rewrite control from the
 * angle between the hit surface and the ray, so the steering side follows how the surface is
 * slanted. Debug gizmos draw red inside dangerRange, yellow beyond it, and blue along the full
 * calculated range when nothing is hit.
 */
using UnityEngine;

namespace Zenrovan.Navigation.Avoidance
{
    public class AvoidanceRay : AvoidanceBase
    {
        [SerializeField, Tooltip("If we should base the desired direction based on the angle of the hit"), Header("Ray")]
        private bool evaluateHitAngle = false;
        [SerializeField, Tooltip("Must encounter (angle / 180) greater than this to take effect")]
        private float requiredEvaluationAngleControl = 0.25f;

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

                    Gizmos.DrawLine(transform.position, hit.point);
                }
                else
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawLine(transform.position, transform.position + (transform.forward * CalculatedRange));
                }
            }
        }

        protected override void IntervalUpdate()
        {
            var ray = default(Ray);
            ray.origin = transform.position;
            ray.direction = transform.forward;

            if (Physics.Raycast(ray, out hit, CalculatedRange, layerMask, QueryTriggerInteraction.Ignore))
            {
                if (evaluateHitAngle)
                {
                    EvaluateHitAngle(ray);
                }
                // Danger is 1 at or inside dangerRange and falls off quadratically to 0 at range.
                // With range 25 and dangerRange 15, a hit at 20 gives (1 - 5/10)^2 = 0.25. The
                // curve uses range, not CalculatedRange.
                DangerLevel = Mathf.Pow(Mathf.Clamp01(1f - (hit.distance - dangerRange) / (range - dangerRange)), 2);
            }
            else
            {
                DangerLevel = 0f;
            }
        }

        private void EvaluateHitAngle(Ray ray)
        {
            // The signed angle is divided by -180 and then folded toward zero. If the angle is 180
            // for a head-on hit, this gives -1 and then 0. If it is -90, it gives 0.5 and stays
            // 0.5.
            control = hit.normal.SignedAngle(ray.direction) / -180f;
            control = control > 0f ? 1f - control : -1f - control;
            // Values within plus or minus requiredEvaluationAngleControl snap to 0.
            // ObstacleAvoidance treats 0 as a centred hit and picks the side from the obstacle's
            // position.
            if (control < requiredEvaluationAngleControl && control > -requiredEvaluationAngleControl)
            {
                control = 0f;
            }
        }
    }
}
