/*
 * Tints a material color every frame between a close and a far color, based on how far this object
 * is from a target and how far a rotation target's rotation is from a pivot's. Each measure
 * becomes a 0 to 1 rating, the larger rating wins, an optional power curve reshapes it, and the
 * result sets the blend point. The spans between the close and far settings are cached in Awake,
 * so later changes to those four fields move the offsets but not the spans.
 */
namespace Zenrovan.Rendering
{
    using UnityEngine;

    public class PositionalColoring : MonoBehaviour {

        [Tooltip("The material to change the color of")]
        [SerializeField, Header("Material")] private Material mat;
        [Tooltip("The key for the color field on the material")]
        [SerializeField] private string field = "_Color";
        [SerializeField, Tooltip("The color tint to apply to the skybox when close")]
        private Color closeColor;
        [SerializeField, Tooltip("The color tint to apply to the skybox when far")]
        private Color farColor;
        [Tooltip("How we will fade the color"), SerializeField, Header("Graph")]
        private Graph fadeType;
        [Tooltip("The power of the fade curve"), SerializeField]
        private float power = 1f;
        [SerializeField, Tooltip("The target object that we are comparing position with"), Header("Position")]
        private Transform target;
        [SerializeField, Tooltip("The distance at which to apply full close color")]
        private float closeDistance;
        [SerializeField, Tooltip("The distance at which to apply full far color")]
        private float farDistance = 100f;
        [Tooltip("The angle to show the close color"), Header("Rotation"), SerializeField]
        private float closeRotation;
        [Tooltip("The angle to show the far color"),  SerializeField]
        private float farRotation = 180;
        [Tooltip("The target to match the rotation of"), SerializeField]
        private Transform rotationTarget;
        [SerializeField, Tooltip("The pivot to compare roation with")]
        private Transform pivot;

        private float transitionDistance = 0;
        private float angularTransitionDistance = 0;

        private void Awake()
        {
            transitionDistance = farDistance - closeDistance;
            angularTransitionDistance = farRotation - closeRotation;
        }

        private void Update()
        {
            float distRating = 0f;
            float rotRating = 0f;
            if (target)
            {
                distRating = Mathf.Clamp01((Vector3.Distance(transform.position, target.position) - closeDistance) / transitionDistance);
            }

            if (rotationTarget && pivot)
            {
                rotRating = Mathf.Clamp01((Quaternion.Angle(rotationTarget.rotation, pivot.rotation) - closeRotation) / angularTransitionDistance);
            }

            // Example: close 0, far 100 and a distance of 25 give 0.25, and close 0, far 180 and
            // an angle of 90 give 0.5. The bias is then 0.5, and with EXPONENTIAL and power 2 it
            // becomes 0.25, a quarter of the way from closeColor to farColor.
            var bias = Mathf.Max(rotRating, distRating);
            if(fadeType == Graph.EXPONENTIAL)
            {
                bias = Mathf.Pow(bias, power);
            }

            mat.SetColor(field, Color.Lerp(closeColor, farColor, bias));
        }
    }
}
