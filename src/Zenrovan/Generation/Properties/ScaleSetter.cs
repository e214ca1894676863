/*
 * Sets a uniform scale between minScale and maxScale. The value is chosen by a System.Random
 * seeded from the object's id, so one id always gives the same scale.
 */
namespace Zenrovan.Generation.Properties
{
    using UnityEngine;

    /// <summary>
    /// Uses the objects seed to apply points from a pseudorandom sequence from 
    /// the seed in order to set the scale of the object
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Generation/Scale Setter")]
    public class ScaleSetter : ScriptableObject, IPropertySetter
    {
        // The accuracy of the random generator - how far our values can be from each 
        const int RANDOM_ACCURACY = 1000;
        // The min scale
        [Tooltip("The min rotation per axis")]
        [SerializeField]
        private float minScale;
        // The max scale
        [Tooltip("The max rotation per axis")]
        [SerializeField]
        private float maxScale;
        private static System.Random psuedoRandom;

        /// <summary>
        /// Applies a uniform scale between the minimum and maximum scale
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="id"></param>
        public void Apply(GameObject obj, long id)
        {
            psuedoRandom = new System.Random((int)(id % int.MaxValue));
            // The bounds are multiplied by 1000 so Next can pick in 0.001 steps: min 0.5 and max
            // 1.5 give Next(500, 1500), which yields 0.5 to 1.499. Equal bounds return exactly
            // min; a min above max makes Next throw.
            float scale = psuedoRandom.Next((int)(minScale * RANDOM_ACCURACY), (int)(maxScale * RANDOM_ACCURACY)) / (float)RANDOM_ACCURACY;
            // The same value is set on all three axes of the local scale.
            obj.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
