/*
 * Marks a child object whose state can be captured for saving. It pairs its PrefabConnection with
 * its own transform and a root supplied by the caller, and hands the resulting record to the
 * owning object's save routine.
 */
namespace Zenrovan.ProceduralGeneration.ObjectBuilding
{
    using UnityEngine;
    using Zenrovan.Serialization;

    /// <summary>
    /// A dynamic child object of a dynamic game object that can have its data
    /// serialized for later retrieval
    /// </summary>
    public class DynamicPart : MonoBehaviour
    {
        // Our identifying object, also holds the reference to the prefab
        [Tooltip("Our identifying object, also holds the reference to the prefab")]
        [SerializeField]
        private PrefabConnection prefabConnection;
        // If we should debug this instance
        [Tooltip("If we should debug this instance")]
        [SerializeField]
        private bool debug;

        /// <summary>
        /// Gets the serialized data from the object
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        public DynamicPartSerializer GetData(Transform root)
        {
            if (debug)
                print("Saving part " + name + " with key " + prefabConnection + " - " + prefabConnection.ID);

            // A new record is built on every call. DynamicGameObject.Save passes its own transform
            // as root. With debug on, the print reads prefabConnection.ID, so prefabConnection
            // must be assigned.
            return new DynamicPartSerializer(prefabConnection, transform, root);
        }
    }
}
