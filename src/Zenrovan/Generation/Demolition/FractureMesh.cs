/*
 * A mesh already broken into chunks, its ChunkInitializer children, which stay hidden until they
 * break off. Fracture starts every chunk still in place within a radius of a point and raises
 * onFracture with how many it removed.
 */
namespace Zenrovan.Generation.Demolition
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class FractureMesh : MonoBehaviour
    {
        #region Private Members
        private List<ChunkInitializer> chunks;
        #endregion

        /// <summary>
        /// Raised with the number of chunks that a fracture removed
        /// </summary>
        public event Action<int> onFracture;

        #region Monobehaviour Methods

        private void Awake()
        {
            chunks = new List<ChunkInitializer>(GetComponentsInChildren<ChunkInitializer>(true));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Breaks off and starts the chunks within the radius of the point
        /// </summary>
        public void Fracture(Vector3 point, float radius)
        {
            List<ChunkInitializer> removed = chunks.FindAll((chunk) => (chunk.transform.position - point).magnitude <= radius);
            for (int i = 0; i < removed.Count; i++)
            {
                chunks.Remove(removed[i]);
                removed[i].Initialize();
            }

            if (removed.Count > 0 && onFracture != null)
                onFracture(removed.Count);
        }
        #endregion
    }
}
