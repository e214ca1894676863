/*
 * Extends Dragable so the object snaps onto the transform of a collider on the snapping layers,
 * found under the pointer or under the object's own screen position. In each Update during a drag
 * it unparents the object when a parent mode is set, then raycasts. On a hit it moves the object
 * to the target, reparents it as a child, a sibling or under the target's root, and snaps its
 * rotation. A release over a target keeps the snap and fires onSnap instead of running the base
 * release.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace Zenrovan.Control
{
    public class DragableSnapping : Dragable
    {
        #region Snapping
        [Tooltip("If when we release we are snapping to another object, then become a child/sibling of that object")]
        [SerializeField]
        [Header("Snapping")]
        private ParentSetting setParentMode = ParentSetting.NONE;
        [SerializeField]
        [Tooltip("The amount that we snap rotation values to")]
        private float snapRounding = 90;
        [Tooltip("Which axis to snap rotation on")]
        [SerializeField]
        private RotationAxisToggle rotationSnapping;
        [Tooltip("If we should ignore snapping if the collider we are snapping to has children (helps to make sure only one object snaps at a time)")]
        [SerializeField]
        private bool ignoreSnappingIfHasChildren;
        [Tooltip("If the dragable should move smoothly until it is released")]
        [SerializeField]
        private bool onlySnapWhenReleased;
        [Tooltip("If we should disable the rigidbod when we snap")]
        [SerializeField]
        private bool disablePhysicsOnSnap;
        [Tooltip("The layermask to snap to")]
        [SerializeField]
        private LayerMask snappingLayermask;
        [SerializeField]
        [Tooltip("The mode for snapping to objects")]
        private SnapToMode mode;
        [Tooltip("Listeners for when we snap to a target")]
        [SerializeField]
        public UnityEvent onSnap;
        protected Transform snappedObject;
        public bool IsSnapped
        {
            get { return snappedObject; }
        }

        public Transform SnappedObject
        {
            get { return snappedObject; }
            // Other code can assign or clear the snap target through this setter, which changes
            // whether the next release snaps.
            set { snappedObject = value; }
        }
        #endregion

        private enum SnapToMode
        {
            POINTER_POSITION,
            TRANSFORM_POSITION
        }

        protected override void Update()
        {
            base.Update();

            if (Selected)
            {
                // Detaching every frame drops the parent set by the previous frame's snap before
                // the new raycast, so moving off a target leaves the object unparented.
                if (setParentMode != ParentSetting.NONE)
                {
                    draggingTransform.SetParent(null);
                }

                Ray ray;

                if (mode == SnapToMode.POINTER_POSITION)
                {
                    ray = CameraManager.Current.ScreenPointToRay(Input.mousePosition);
                }
                else
                {
                    //if we set the cast origin to be the input position it slowly veers into the parent as it gets closer to it
                    //probably have to do with raycast precision when the distance is large
                    ray = CameraManager.Current.ScreenPointToRay(CameraManager.Current.WorldToScreenPoint(transform.position));
                }
                
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, Mathf.Infinity, snappingLayermask, QueryTriggerInteraction.Collide))
                {
                    if (ignoreSnappingIfHasChildren 
                        && hit.collider.transform.childCount > 0)
                    {
                        // Returning here leaves snappedObject at its previous value, so an
                        // occupied target neither replaces nor clears the earlier snap, and
                        // rotation is not snapped.
                        return;
                    }

                    snappedObject = hit.collider.transform;

                    if (!onlySnapWhenReleased)
                    {
                        // The object jumps to the target's pivot, not to the hit point, so every
                        // drop onto one collider lands in the same place.
                        draggingTransform.position = snappedObject.position;
                    }

                    if (setParentMode != ParentSetting.NONE && snappedObject)
                    {
                        Transform parent;
                        // Any ParentSetting other than NONE, CHILD and SIBLING falls to the
                        // default branch and parents the object under the target's root.
                        switch (setParentMode)
                        {
                            case ParentSetting.CHILD:
                                {
                                    parent = snappedObject;

                                    break;
                                }
                            case ParentSetting.SIBLING:
                                {
                                    parent = snappedObject.parent;

                                    break;
                                }
                            default:
                                {
                                    parent = snappedObject.root;

                                    break;
                                }
                        }

                        draggingTransform.SetParent(parent);

                        //wake up
                        Rigidbody rBody = transform.root.GetComponent<Rigidbody>();

                        // The body is looked up on this object's root after the reparent, so it
                        // may belong to the snapped target's hierarchy rather than be the dragged
                        // object's own rBody.
                        if (rBody)
                        {
                            rBody.WakeUp();
                        }
                    }

                    SnapRotation();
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

            // A release with no current snap target runs the ordinary Dragable release, and onSnap
            // is not fired.
            if (!snappedObject)
            {
                base.OnPointerUp(eventData);
            }
            else
            {
                if (Selected)
                {
                    Selected = false;
                    EnablePhysics(!disablePhysicsOnSnap);
                    EnableColliders(!disablePhysicsOnSnap);

                    if (onlySnapWhenReleased)
                    {
                        draggingTransform.position = snappedObject.position;
                    }

                    onSnap.Invoke();
                }
            }
        }

        private void SnapRotation()
        {
            // With snapRounding 0, each enabled component is copied raw from the target's
            // quaternion and combined with the object's own components, so the rotation matches
            // the target exactly only when all four toggles are on.
            if (snapRounding == 0)
            {
                float x = rotationSnapping.x == true ? snappedObject.rotation.x : draggingTransform.rotation.x;
                float y = rotationSnapping.y == true ? snappedObject.rotation.y : draggingTransform.rotation.y;
                float z = rotationSnapping.z == true ? snappedObject.rotation.z : draggingTransform.rotation.z;
                float w = rotationSnapping.w == true ? snappedObject.rotation.w : draggingTransform.rotation.w;

                draggingTransform.rotation = new Quaternion(x, y, z, w);
            }
            else
            {
                // Otherwise each enabled Euler angle is rounded to a multiple of snapRounding.
                // With 90, a y of 130 becomes 90 and a y of 140 becomes 180.
                float x = rotationSnapping.x == true ? Mathf.Round(draggingTransform.eulerAngles.x / snapRounding) * snapRounding : draggingTransform.eulerAngles.x;
                float y = rotationSnapping.y == true ? Mathf.Round(draggingTransform.eulerAngles.y / snapRounding) * snapRounding : draggingTransform.eulerAngles.y;
                float z = rotationSnapping.z == true ? Mathf.Round(draggingTransform.eulerAngles.z / snapRounding) * snapRounding : draggingTransform.eulerAngles.z;

                draggingTransform.rotation = Quaternion.Euler(new Vector3(x, y, z));
            }
        }
    }
}
