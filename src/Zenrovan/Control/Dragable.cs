/*
 * Lets the pointer pick up an object and drag it, following the mouse in world space or, for a
 * RectTransform, in screen space. Pointer down makes its Rigidbody kinematic and can disable its
 * colliders and unparent it. Each Update then moves draggingTransform while Fire1 is held;
 * releasing the button goes through ForceDeselect into OnPointerUp, which restores physics.
 * Initialize must run before the first drag, since it resolves the input source, the transform to
 * move, its Rigidbody and the colliders to toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Zenrovan.UserInput;

namespace Zenrovan.Control
{
    public class Dragable : Selectable, IPointerDownHandler, IPointerUpHandler, IInitializable
    {
        protected IInput Input { get; set; }
        #region Dragging
        [Header("Dragging")]
        [Tooltip("Object to generate input values from, must inherit IInput")]
        [SerializeField]
        private Object inputObject;
        [Tooltip("The actual transform that we move around once the collider is selected, uses this transform by default")]
        [SerializeField]
        protected Transform draggingTransform;
        [SerializeField]
        [Tooltip("If we should remove the parent when dragged")]
        protected bool clearParentWhenDrag;
        [SerializeField]
        [Tooltip("If we should disable the colliders when dragging")]
        protected bool disableColliders = true;
        [Tooltip("If we should maintain pointer offset when dragging")]
        [SerializeField]
        private bool maintainPointerOffset = true;
        protected Rigidbody rBody;
        private Collider[] colliders;
        private Vector3 dragOffset;
        #endregion

        public bool Initialized
        {
            get { return false; }
        }

        protected virtual void Awake()
        {
            Initialize();
        }

        private void OnValidate()
        {
            // Resolves Input in the editor whenever inspector values change, not only in Awake.
            Input = inputObject.Validate<IInput>();
        }

        protected virtual void Update()
        {
            if (Selected)
            {
                // Releasing Fire1 anywhere ends the drag, even if no pointer-up event reaches this
                // object.
                if (!Input.GetButton("Fire1"))
                {
                    ForceDeselect();
                }
                else
                {
                    UpdateMovement();
                }
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (isDestroying)
            {
                return;
            }

            OnSelect();
            Select();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (isDestroying)
            {
                return;
            }

            OnRelease();

            Selected = false;
            EnablePhysics(true);

            if (disableColliders)
            {
                EnableColliders(true);
            }
        }

        public void ForceSelect()
        {
            // Synthetic pointer events go through the EventSystem, so subclass overrides of
            // OnPointerDown and OnPointerUp also run.
            PointerEventData pointerData = new PointerEventData(EventSystem.current);

            ExecuteEvents.Execute<IPointerDownHandler>(this.gameObject, pointerData, ExecuteEvents.pointerDownHandler);
        }

        public void ForceDeselect()
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute<IPointerUpHandler>(this.gameObject, pointerData, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// Initial setup, must be called before initializing selectable
        /// </summary>
        public void Initialize()
        {
            Input = inputObject.Validate<IInput>();

            if (!draggingTransform)
            {
                draggingTransform = transform;
            }

            rBody = draggingTransform.GetComponent<Rigidbody>();
            // Colliders are collected once here, so colliders added under draggingTransform later
            // are not toggled during a drag.
            colliders = draggingTransform.GetComponentsInChildren<Collider>();
        }

        private void UpdateMovement()
        {
            if (draggingTransform is RectTransform)
            {
                draggingTransform.position = GetUIDragPosition() + dragOffset;
            }
            else
            {
                draggingTransform.position = GetDragPosition() + dragOffset;
            }
                
        }

        private void Select()
        {
            Selected = true;

            EnablePhysics(false);

            if (disableColliders)
            {
                EnableColliders(false);
            }

            if (maintainPointerOffset)
            {
                // Stores where the object sits relative to the pointer at pick-up. For example, an
                // object at (2,0,5) grabbed with the pointer at (1,0,5) keeps an offset of (1,0,0)
                // and stays one unit to the pointer's right.
                dragOffset = draggingTransform.position - (draggingTransform is RectTransform ? GetUIDragPosition() : GetDragPosition());
            }

            if (clearParentWhenDrag)
            {
                if (draggingTransform is RectTransform)
                {
                    // A UI element is moved under its hierarchy's root rather than unparented, so
                    // it stays inside the same top-level hierarchy.
                    draggingTransform.SetParent(draggingTransform.root);
                }
                else
                {
                    draggingTransform.SetParent(null);
                }
                
            }
        }

        protected void EnablePhysics(bool enabled)
        {
            if (rBody)
            {
                rBody.isKinematic = !enabled;
            }
        }

        protected void EnableColliders(bool enabled)
        {
            // Checks disableColliders itself, so calls have no effect when the option is off.
            if (disableColliders)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    colliders[i].enabled = enabled;
                }
            }
        }

        private Vector3 GetDragPosition()
        {
            // Keeps the object's current depth along the camera's local z, so the drag moves it in
            // a plane parallel to the view.
            return CameraManager.Current.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, CameraManager.Current.transform.InverseTransformPoint(draggingTransform.position).z));
        }

        private Vector3 GetUIDragPosition()
        {
            return Input.mousePosition;
        }
    }

}
