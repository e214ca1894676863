/*
 * Extends Dragable so that, while dragging over a collider on the snapping layers, the object
 * lands on a cubic grid of snapSize cells. Each Update raycasts from the pointer. A hit records
 * the collider and the rounded point and, unless onlySnapWhenReleased is set, moves the object
 * there at once. A release over a snap target applies the snap-specific physics setting and fires
 * onSnap instead of running the base release.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Control
{
    public class DragableGridSnapping : Dragable
    {
        #region Snapping
        [Tooltip("The size of the grid cells to snap to")]
        [Header("Snapping")]
        [SerializeField]
        private float snapSize = 1;
        [SerializeField]
        [Tooltip("If we should disable the rigidbod when we snap")]
        private bool disablePhysicsOnSnap;
        
        [Tooltip("The layermask to snap to")]
        [SerializeField]
        private LayerMask snappingLayermask;
        [Tooltip("Listeners for when we snap to a target")]
        [SerializeField]
        public UnityEvent onSnap;
        [Tooltip("If the dragable should move smoothly until it is released")]
        [SerializeField]
        private bool onlySnapWhenReleased;
        protected Collider snappedObject;
        private Vector3 snappedPoint;
        public bool IsSnapped
        {
            get { return snappedObject; }
        }
        public Collider SnappedObject
        {
            get { return snappedObject; }
        }
        #endregion
        protected override void Update()
        {
            base.Update();

            if (Selected)
            {
                Ray ray = CameraManager.Current.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // Triggers are included, so trigger volumes on the snapping layers count as snap
                // targets.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, snappingLayermask, QueryTriggerInteraction.Collide))
                {
                    snappedObject = hit.collider;
                    snappedPoint = SnapPosition(hit.point);

                    if (!onlySnapWhenReleased)
                    {
                        draggingTransform.position = SnapPosition(hit.point);
                    }
                }
                else
                {
                    snappedObject = null;
                }
            }
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (isDestroying)
            {
                return;
            }

            if (!snappedObject)
            {
                // Without a snap target the ordinary Dragable release runs and onSnap is not
                // fired.
                base.OnPointerUp(eventData);
            }
            else
            {
                if (Selected)
                {
                    Selected = false;
                    // With disablePhysicsOnSnap the Rigidbody stays kinematic and colliders stay
                    // off after snapping; otherwise both are restored as in a normal release.
                    EnablePhysics(!disablePhysicsOnSnap);
                    EnableColliders(!disablePhysicsOnSnap);

                    if (onlySnapWhenReleased)
                    {
                        draggingTransform.position = snappedPoint;
                    }

                    onSnap.Invoke();
                }
            }
        }

        private Vector3 SnapPosition(Vector3 position)
        {
            // Rounds each axis to the nearest multiple of snapSize. With snapSize 0.5, a hit at
            // (1.3, 0, -0.8) becomes (1.5, 0, -1).
            return new Vector3(
                Mathf.Round(position.x / snapSize) * snapSize,
                Mathf.Round(position.y / snapSize) * snapSize,
                Mathf.Round(position.z / snapSize) * snapSize);
        }
    }

}
