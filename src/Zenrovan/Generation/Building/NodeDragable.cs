/*
 * Drag behaviour that snaps a piece to nodes. While the piece is selected, each frame raycasts
 * from the mouse into nodeLayerMask. It tries to attach the NodeTraveller to a node under the
 * cursor and detaches when none is hit. The base update runs only while the traveller has no
 * connected node. Releasing over a node keeps the snapped placement instead of running the base
 * release.
 */
using Zenrovan.Control;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zenrovan.Generation.Building
{
    [RequireComponent(typeof(NodeTraveller))]
    public class NodeDragable : Dragable
    {
        [Tooltip("The layermask to snap to")]
        [SerializeField]
        private LayerMask nodeLayerMask;

        /// <summary>
        /// Node under the cursor in the latest selected frame; OnPointerUp reads it to choose
        /// between keeping the snap and a normal drop.
        /// </summary>
        private Transform monitoredNode;
        private NodeTraveller nodeTraveller;

        protected override void Awake()
        {
            base.Awake();
            nodeTraveller = GetComponent<NodeTraveller>();
        }

        protected override void Update()
        {
            // The base update is skipped while the traveller has a connected node.
            if (!nodeTraveller.ConnectedNode)
            {
                base.Update();
            }

            if (Selected)
            {
                monitoredNode = null;

                Ray ray = CameraManager.Current.ScreenPointToRay(Input.mousePosition);
                // Node colliders are triggers, so QueryTriggerInteraction.Collide is needed for
                // the ray to hit them.
                if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, nodeLayerMask, QueryTriggerInteraction.Collide))
                {
                    monitoredNode = hit.collider.transform;
                    nodeTraveller.TryAttach(monitoredNode);
                }
                else
                {
                    nodeTraveller.TryDetach();
                }
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // Pressing a piece first releases it from any node it held.
            nodeTraveller.TryDetach();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (!monitoredNode)
            {
                base.OnPointerUp(eventData);
                nodeTraveller.TryDetach();
            }
            else
            {
                if (isDestroying)
                {
                    return;
                }

                // Deselects without calling the base release, so the snapped placement is kept,
                // then re-enables colliders when disableColliders is set.
                Selected = false;

                if (disableColliders)
                {
                    EnableColliders(true);
                }
            }
        }
    }
}
