/*
 * Sets an object's rotation from its id. The id seeds a new System.Random on every call, so the
 * same id always gives the same angles. Each axis enabled in axis draws an integer angle, in the
 * order x, y, z. A disabled axis keeps the object's current Euler angle and uses no draw.
 */
namespace Zenrovan.Generation.Properties
{
    using UnityEngine;
    using System;

    /// <summary>
    /// Uses the objects seed to apply points from a pseudorandom sequence from 
    /// the seed in order to set the rotation of the object
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Generation/Rotation Setter")]
    public class RotationSetter : ScriptableObject, IPropertySetter
    {
        // The axis that we can rotate around
        [Tooltip("The axis that we can rotate around")]
        [SerializeField]
        private AxisToggle axis;
        // The min rotation per axis
        [Tooltip("The min rotation per axis")]
        [SerializeField]
        private Vector3 minRotation;
        // The max rotation per axis
        [Tooltip("The max rotation per axis")]
        [SerializeField]
        private Vector3 maxRotation;

        private const int MAX_ROTATION = 360;
        private static System.Random psuedoRandom;

        /// <summary>
        /// Applies the rotation through the minimum options to rotate
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="id"></param>
        public void Apply(GameObject obj, long id)
        {
            // Reseeding on every call makes the result depend only on the id. The remainder keeps
            // the value inside int range before the cast.
            psuedoRandom = new System.Random((int)(id % int.MaxValue));
            // Equal min and max on an axis mean a full turn: the range becomes min up to 360. Next
            // excludes the upper bound, so min 0 and max 90 give 0 to 89. Next throws if min is
            // larger than the chosen upper bound.
            var maxRot = (minRotation.x != maxRotation.x) ? (int)maxRotation.x : MAX_ROTATION;
            float x = (axis.x) ? 
                psuedoRandom.Next((int)minRotation.x, maxRot) : obj.transform.eulerAngles.x;

            var maxRot2 = (minRotation.y != maxRotation.y) ? (int)maxRotation.y : MAX_ROTATION;
            float y = (axis.y) ? 
                psuedoRandom.Next((int)minRotation.y, maxRot2) : obj.transform.eulerAngles.y;

            maxRot = (minRotation.z != maxRotation.z) ? (int)maxRotation.z : MAX_ROTATION;
            float z = (axis.z) ? 
                psuedoRandom.Next((int)minRotation.z, maxRot) : obj.transform.eulerAngles.z;
            // All three angles are written together and replace the whole rotation.
            obj.transform.rotation = Quaternion.Euler(new Vector3(
                    x, y, z
                ));
        }
    }
}
