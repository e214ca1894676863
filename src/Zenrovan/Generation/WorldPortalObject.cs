/*
 * Moves this object along with a portal teleport by subscribing to WorldPortal's static move
 * event, until it is destroyed.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;

    /// <summary>
    /// Allows a game object to jump dimensions when the portal is activated
    /// </summary>
    public class WorldPortalObject : MonoBehaviour
    {
        #region Unity Methods

        private void Awake()
        {
            WorldPortal.OnTeleportMove += Teleport;
        }

        private void OnDestroy()
        {
            WorldPortal.OnTeleportMove -= Teleport;
        }

        #endregion

        /// <summary>
        /// Gets the offset of us from their portal and then moves us to the corresponding
        /// offset position of us to the receiving portal
        /// </summary>
        /// <param name="point"></param>
        /// <param name="portalPosition"></param>
        private void Teleport(Transform point, Vector3 portalPosition)
        {
            if(gameObject.activeSelf)
            {
                // The offset from the source portal is kept. At (12,0,5), with the portal at
                // (10,0,5) and the destination at (100,0,0), the object ends at (102,0,0).
                // Inactive objects stay where they are.
                var offset = transform.position - portalPosition;
                transform.position = point.position + offset;
            }
        }
    }
}
