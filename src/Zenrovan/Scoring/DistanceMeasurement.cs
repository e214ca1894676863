/*
 * Every frame, sends the straight-line distance between this object and the target to the
 * listeners of OnDistanceMeasured; the target must be assigned.
 */
namespace Zenrovan.Scoring
{
    using UnityEngine;

    public class DistanceMeasurement : MonoBehaviour {

        [Tooltip("The target to calculate distance for"), SerializeField]
        private Transform target;
        [Tooltip("Methods to invoke with distance data"), SerializeField]
        private UnityFloatEvent OnDistanceMeasured;

        private void Update()
        {
            OnDistanceMeasured.Invoke(Vector3.Distance(transform.position, target.position));
        }
    }
}
