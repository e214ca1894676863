/*
 * Combines the readings of a set of avoidance probes into one steering value in -1 to 1 every
 * fixed step, and returns it for every input axis so a vehicle controller can read it like player
 * input. When any probe hits, steering comes from each probe's danger level weighted by its
 * control. With no hit, it steers toward the target if there is one and otherwise wanders. A speed
 * check can override steering with a held value while the vehicle is above its desired speed and
 * danger is low. Probes update on their own schedule, so this reads whatever they last cast.
 */
using Zenrovan.UserInput;
using UnityEngine;

namespace Zenrovan.Navigation.Avoidance
{
    public class ObstacleAvoidance : AIDriver, IInput
    {
        [SerializeField, Tooltip("The ray information used to detect obstacles"), Header("Avoidance")]
        private AvoidanceBase[] avoidanceObjects = null;

        private float[] inputLevels;

        private float slowDownSteering;

        protected override void Awake()
        {
            base.Awake();

            inputLevels = new float[avoidanceObjects.Length];
            // An initial evasion direction is in place before the first fixed step runs.
            DesiredDirection = CreateRandomEvasionDirection();
        }

        private void FixedUpdate()
        {
            CheckForObstacles();
        }

        private void OnDrawGizmos()
        {
            if (SteeringInput != 0)
            {
                Gizmos.color = Color.yellow;
                Vector3 direction = SteeringInput > 0 ? transform.right : -transform.right;

                DrawArrow.ForGizmo(transform.position + (transform.up * 2), direction, 0.25f, 20f);
            }
        }

        /// <summary>
        /// The axis name is ignored, so any axis, smoothed or raw, returns the same steering value.
        /// </summary>
        public override float GetAxis(string axis)
        {
            return SteeringInput;
        }

        public override float GetAxisRaw(string axis)
        {
            return SteeringInput;
        }

        private void CheckForObstacles()
        {
            bool hit = false;
            SteeringInput = 0f;

            float neagativeLevel = 0;
            float positiveLevel = 0;
            float centerLevel = 0;

            float totalLevel = 0;
            for (int i = 0; i < avoidanceObjects.Length; i++)
            {
                if (avoidanceObjects[i].hit.collider != null)
                {
                    hit = true;

                    // A probe with control 0 adds to centerLevel, with the side chosen from the
                    // obstacle's position. It also falls through to the negative branch below, but
                    // adds 0 there.
                    if (avoidanceObjects[i].control == 0f)
                    {
                        centerLevel += avoidanceObjects[i].DangerLevel * GetEvasionSteeringFromPositionRaw(avoidanceObjects[i].hit.collider.transform.position);
                    }

                    if (avoidanceObjects[i].control > 0)
                    {
                        positiveLevel += avoidanceObjects[i].DangerLevel * avoidanceObjects[i].control;
                    }
                    else
                    {
                        neagativeLevel += avoidanceObjects[i].DangerLevel * avoidanceObjects[i].control;
                    }

                    // totalLevel sums danger from every hitting probe, whatever its control. It is
                    // used only for the slow-down check below.
                    totalLevel += avoidanceObjects[i].DangerLevel;
                }
                else
                {
                    inputLevels[i] = 0;
                }
            }

            if (hit)
            {
                // Combining
                if (positiveLevel == 0 && neagativeLevel == 0)
                {
                    SteeringInput = centerLevel;
                }
                else
                {
                    // The stronger side wins outright rather than the two being summed. Positive
                    // 0.6 against negative -0.4 steers 0.6, and positive 0.3 against -0.5 steers
                    // -0.5.
                    SteeringInput += positiveLevel > -neagativeLevel ? positiveLevel : neagativeLevel;
                }
            }
            else if (target)
            {
                DesiredDirection = GetSteeringTowardsTargetRaw();
                SteeringInput = GetSteeringTowardsTarget();
            }
            else // Wander
            {
                SteeringInput = DesiredDirection = CreateRandomEvasionDirection();
                SteeringInput = SteeringInput > 0 ? SteeringInput + centerLevel : SteeringInput - centerLevel;
            }


            // The first step that is above desiredSpeed with total danger under 0.5 stores
            // DesiredDirection as the held steering. Later steps keep returning that value,
            // without the clamp below, until the condition ends and resets it to 0. Because 0
            // means nothing is stored, a DesiredDirection of 0 is read again each step.
            if (checkSpeed && rBodyExtension.Speed > desiredSpeed && totalLevel < 0.5f)
            {
                if (slowDownSteering == 0f)
                {
                    slowDownSteering = DesiredDirection;
                }

                SteeringInput = slowDownSteering;
                return;
            }

            slowDownSteering = 0f;
            SteeringInput = Mathf.Clamp(SteeringInput, -1, 1);
        }
    }
}
