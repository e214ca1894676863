/*
 * Node type asset that can also snap a travelling piece onto a node of this type. Align finds the
 * first traveller node whose type is in favouredConnections. It gives the traveller the target's
 * rotation combined with that node's local rotation. It then places the traveller at the target
 * position minus that node's offset from its parent.
 */
using UnityEngine;

namespace Zenrovan.Generation.Building
{
    [CreateAssetMenu(menuName = "Scriptable Object/Generation/Node Data")]
    public class NodeData : Key
    {
        [Tooltip("All of the other node types that we try to pair with")]
        [SerializeField]
        public NodeData[] favouredConnections;

        [Header("Node")]
        [SerializeField]
        [Tooltip("If this type of node should align to others")]
        public bool alignToNodes = true;

        public void Align(NodeTraveller traveller, Node node)
        {
            if (node.data != this)
            {
                // Align must be called on the target node's own data; any other data throws.
                throw new System.Exception("Trying to align a node " + node.name + " that does not use the correct data on " + traveller.name);
            }

            // Traveller nodes form the outer loop, so the earliest traveller node matching any
            // favoured type wins. If none matches, the traveller is left unmoved.
            for (int i = 0; i < traveller.Nodes.Length; i++)
            {
                for (int j = 0; j < favouredConnections.Length; j++)
                {
                    Node travNode = traveller.Nodes[i];
                    if (travNode.data == favouredConnections[j])
                    {
                        // Rotation is set first so that PositionFromRoot, read next in world
                        // space, already reflects the new orientation. Example: a target at
                        // (5,0,0) and a matching node one unit right of its parent put the
                        // traveller at (4,0,0).
                        traveller.transform.rotation = node.transform.rotation * travNode.transform.localRotation;
                        traveller.transform.position = node.transform.position - travNode.PositionFromRoot;
                        return;
                    }
                }
            }
        }
    }
}
