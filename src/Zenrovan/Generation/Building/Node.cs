/*
 * Connection point for building pieces. Awake makes its required collider a trigger. TryConnect
 * and TryDisconnect record which NodeTraveller holds the node. A node that allows only one
 * attachment becomes unavailable once connected and available again on disconnect. Otherwise it
 * stays available, and only the latest connector is kept.
 */
using UnityEngine;

namespace Zenrovan.Generation.Building
{
    [RequireComponent(typeof(Collider))]
    public class Node : MonoBehaviour
    {
        [Tooltip("The node data")]
        [SerializeField]
        public NodeData data;

        [Tooltip("If the node is available or not")]
        [SerializeField]
        private bool available = true;

        [SerializeField]
        [Tooltip("If only one object can attach to this node")]
        private bool onlyOneAttachment = true;

        [Tooltip("If we should debug this component")]
        [SerializeField]
        private bool debug;

        private Collider trigger;

        public NodeTraveller Attacher { get; private set; }

        public bool Available
        {
            get
            {
                return available;
            }

            set
            {
                available = value;
            }
        }

        public Vector3 PositionFromRoot
        {
            get
            {
                // World-space offset from the parent, not local coordinates, so the node must have
                // a parent. Example: a node at (2,1,0) under a parent at (1,1,0) gives (1,0,0).
                return transform.position - transform.parent.position;
            }
        }

        private void Awake()
        {
            trigger = GetComponent<Collider>();
            // Makes it a trigger so pieces overlap it without physical contact; the snapping
            // raycast in NodeDragable queries trigger colliders explicitly to find it.
            trigger.isTrigger = true;
        }

        private void OnDrawGizmos()
        {
            if (debug)
            {
                Gizmos.color = available ? Color.blue : Color.red;
                Gizmos.DrawSphere(transform.position, 0.1f);
            }
        }

        /// <summary>
        /// When the node is unavailable, returns false and leaves Attacher unchanged.
        /// </summary>
        public bool TryConnect(NodeTraveller attacher)
        {
            if (available)
            {
                Attacher = attacher;
                if (onlyOneAttachment)
                {
                    available = false;
                }

                return true;
            }

            return available;
        }

        public bool TryDisconnect(NodeTraveller attacher)
        {
            // Succeeds for the current attacher, or for any caller while the node is available. In
            // both cases it clears Attacher and frees the node.
            if (available || Attacher == attacher)
            {
                Attacher = null;
                available = true;

                return true;
            }

            return false;
        }
    }
}
