/*
 * Connects this object to a Node, picked up through one of three detection modes: public calls
 * only, a change of parent checked each LateUpdate, or trigger enter and exit. Attaching needs the
 * node's TryConnect to accept this traveller. Connect then releases the previous node, reparents
 * according to setParentMode and aligns through the node's data. Detaching needs TryDisconnect to
 * succeed, then unparents and clears ConnectedNode.
 */
namespace Zenrovan.Generation.Building
{
    using UnityEngine;

    public class NodeTraveller : MonoBehaviour
    {
        #region Editor Fields
        [SerializeField, Tooltip("If we should debug this component")] private bool debug;
        [SerializeField, Tooltip("The different modes for detecting nodes")] private NodeDetectMode mode;
        [DisplayIf(nameof(mode), NodeDetectMode.TRIGGER_ENTER), Tooltip("Bounds of the object, we dont attach until a node is inside this")][SerializeField] private Collider bounds;
        [Tooltip("If we should set as child when attached"), SerializeField] private ParentSetting setParentMode;
        #endregion

        /// <summary>
        /// Selects which Unity callback drives attachment: MANUAL leaves it to public calls,
        /// PARENT_CHANGE polls the parent in LateUpdate, TRIGGER_ENTER attaches and detaches on
        /// trigger enter and exit.
        /// </summary>
        private enum NodeDetectMode
        {
            MANUAL,
            PARENT_CHANGE,
            TRIGGER_ENTER
        }

        #region Properties
        /// <summary>
        /// Gathered once in Awake from this object and its children, so Node components added later
        /// are not included.
        /// </summary>
        public Node[] Nodes { get; private set; }
        public Node ConnectedNode { get; private set; }
        #endregion

        #region Private Members
        /// <summary>
        /// Starts null, so an object that begins under a parent counts as newly parented on its
        /// first LateUpdate.
        /// </summary>
        private Transform lastParent;
        #endregion

        private void Awake()
        {
            Nodes = GetComponentsInChildren<Node>();
        }

        private void OnDrawGizmos()
        {
            if (debug && ConnectedNode)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(transform.position, ConnectedNode.transform.position);
            }
        }

        private void LateUpdate()
        {
            if (mode == NodeDetectMode.PARENT_CHANGE)
                CheckHierarchy();
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (mode == NodeDetectMode.TRIGGER_ENTER)
                TryAttach(collider);
        }

        private void OnTriggerExit(Collider collider)
        {
            if (mode == NodeDetectMode.TRIGGER_ENTER)
                TryDetach(collider);
        }

        #region Methods

        public void TryAttach(Node node)
        {
            // Early out
            if (!node || (ConnectedNode && ConnectedNode.transform == node.transform))
                return;

            // Connect to the node
            if (node.TryConnect(this))
                Connect(node);
        }

        /// <summary>
        /// Trigger detection passes the collider here; GetComponent only looks at that collider's
        /// own GameObject, not its parents.
        /// </summary>
        public void TryAttach(Component component)
        {
            Node node = component.GetComponent<Node>();

            if (node)
                TryAttach(node);
            else if (debug)
                Debug.LogWarning($"Could not attach to {component} as it does not contain a {nameof(Node)} component");
        }

        public void TryDetach()
        {
            TryDetach(ConnectedNode);
        }

        /// <summary>
        /// On success the traveller is unparented, whichever setParentMode attached it.
        /// </summary>
        public void TryDetach(Node node)
        {
            // Attempt to disconnect from the node
            if (node && node.TryDisconnect(this))
            {
                transform.SetParent(null);
                ConnectedNode = null;
            }
            else if (debug)
                Debug.LogWarning("Could not detach from null node");
        }

        public void TryDetach(Component component)
        {
            Node node = component.GetComponent<Node>();
            TryDetach(node);
        }

        public void AlignToConnectedNode()
        {
            if (ConnectedNode)
                ConnectedNode.data.Align(this, ConnectedNode);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Acts only when the parent differs from the last one seen; a parent without a Node yields
        /// null, which TryAttach ignores.
        /// </summary>
        private void CheckHierarchy()
        {
            if (lastParent != transform.parent)
            {
                // Store our new parent
                lastParent = transform.parent;

                // We have a valid parent so attempt to attach to it
                if (transform.parent)
                {
                    Node node = transform.parent.GetComponent<Node>();
                    TryAttach(node);
                }
                else
                // Otherwise detach from the node
                    TryDetach(ConnectedNode);
            }
        }

        /// <summary>
        /// Runs only after the new node has accepted; the old node is asked to release this
        /// traveller before ConnectedNode is replaced, and reparenting happens before alignment.
        /// With PARENT_CHANGE, the ROOT_CHILD and SIBLING cases give a parent that differs from
        /// lastParent, which the next LateUpdate check sees.
        /// </summary>
        private void Connect(Node node)
        {
            // Disconnect from the previously connected node
            if (ConnectedNode)
                ConnectedNode.TryDisconnect(this);

            ConnectedNode = node;

            switch (setParentMode)
            {
                case ParentSetting.CHILD:
                    transform.SetParent(node.transform);
                    break;

                case ParentSetting.ROOT_CHILD:
                    transform.SetParent(node.transform.root);
                    break;

                case ParentSetting.SIBLING:
                    transform.SetParent(node.transform.parent);
                    break;
            }

            AlignToConnectedNode();
        }
        #endregion
    }
}
