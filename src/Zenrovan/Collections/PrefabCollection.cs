/*
 * Holds a set of prefabs as an asset and hands out a random one, as the Spawner's collection mode
 * asks for.
 */
namespace Zenrovan.Collections
{
    using UnityEngine;

    public class PrefabCollection : ScriptableObject
    {
        [SerializeField, Tooltip("The prefabs to choose from")]
        private GameObject[] prefabs;

        /// <summary> A prefab picked at random; the upper bound is exclusive, so every prefab can be picked </summary>
        public GameObject RandomPrefab
        {
            get { return prefabs[Random.Range(0, prefabs.Length)]; }
        }
    }
}
