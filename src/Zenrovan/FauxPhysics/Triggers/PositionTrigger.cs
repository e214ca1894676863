/*
 * Decides which side an entering collider came from. After the base enter succeeds, the collider's
 * offset from the zone is taken into the zone's local axes. Each axis is compared with the sign of
 * the configured direction. If every non-zero axis matches, the correct event fires; otherwise the
 * incorrect one fires.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class PositionTrigger : Trigger
    {
        [Tooltip("The direction that the player will need to pass through the trigger")]
        [SerializeField]
        [Header("Position")]
        private Vector3 direction = Vector3.right;

        [Tooltip("Events to onvoke when the enter direction is correct")]
        [SerializeField]
        private UnityEvent onEnterDirectionCorrect;

        [Tooltip("Events to onvoke when the enter direction is incorrect")]
        [SerializeField]
        private UnityEvent onEnterDirectionIncorrect;

        protected override bool OnEnter(Component collider)
        {
            if (base.OnEnter(collider))
            {
                // InverseTransformVector removes the zone's rotation and scale, so direction is
                // read along the zone's local axes.
                Vector3 localPos = transform.InverseTransformVector(collider.transform.position - transform.position);
                // An axis whose direction lies within ±0.01 is not checked; otherwise the offset
                // must share its sign. Example: direction (1,0,0) accepts offset (0.4,-2,0) and
                // rejects (-0.4,0,0).
                if ((direction.x < 0.01f && direction.x > -0.01f) || (direction.x > 0 ? localPos.x > 0 : localPos.x < 0))
                {
                    if ((direction.y < 0.01f && direction.y > -0.01f) || (direction.y > 0 ? localPos.y > 0 : localPos.y < 0))
                    {
                        if ((direction.z < 0.01f && direction.z > -0.01f) || (direction.z > 0 ? localPos.z > 0 : localPos.z < 0))
                        {
                            onEnterDirectionCorrect.Invoke();
                        }
                        else
                        {
                            onEnterDirectionIncorrect.Invoke();
                        }
                    }
                    else
                    {
                        onEnterDirectionIncorrect.Invoke();
                    }
                }
                else
                {
                    onEnterDirectionIncorrect.Invoke();
                }
            }

            return true;
        }
    }
}
