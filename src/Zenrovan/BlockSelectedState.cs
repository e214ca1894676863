/*
 * Drives a block while the player holds it; Initialize caches the block's physics bodies,
 * colliders, trigger groups and error-state animators and must run before Enter. Enter freezes
 * physics, raises the block in sorting and activates its trigger groups. Each frame NewUpdate
 * moves the overlap colliders to the snapping target and switches the triggers when the block
 * enters or leaves the grid. Exit undoes all of this and may dismiss the block, while AutoDeselect
 * and CancelDeselect manage a timer, hosted on the controller, that deselects the block after 3.1
 * seconds.
 */
using System.Collections;
using UnityEngine;
using Zenrovan.Control;
using Zenrovan.Collections.InventorySystem;
using Zenrovan.FauxPhysics.Triggers;
using Zenrovan.Events;
using UnityEngine.EventSystems;

namespace Zenrovan
{
    [System.Serializable]
    public class BlockSelectedState : BaseBlockState
    {
        /// <summary>
        /// The mirrored renderer is drawn one below this, at 34, so it sits just under the selected
        /// block.
        /// </summary>
        private const int SelectedSortingOrder = 35;
        private const int UnselectedSortingOrder = 0;
        /// <summary>
        /// Drag speed in world units per second above which an unsnapped block is dismissed on
        /// release.
        /// </summary>
        private const float dragRewindSpeedThreshold = 25;

        private DragableSnapping dragableSnapping;
        private Vector2 defaultColliderOffset;
        private Vector2 defaultMirroredColliderOffset;
        private Collider2D overlapCollider;
        private Collider2D mirroredOverlapCollider;
        private Collider2D[] spriteColliders;
        private TriggerGroup[] triggerGroups;
        [SerializeField]
        private GameObject circleUiControl;
        // the rigid body from the object controller
        private Rigidbody2D rBody;
        // the mirror rigidbody
        private Rigidbody2D mirrorRBody;
        // reference to the error state animator
        private Animator originalErrorStateAnimator;
        private Animator mirrorErrorStateAnimator;
        /// <summary>
        /// Last seen snapping state, so CheckGridState reacts only to changes rather than on every
        /// frame.
        /// </summary>
        private bool onGrid = true;
        private Coroutine deselectTimer;
        private float dragStartTime;
        private Vector2 dragStartPosition;

        /// <summary>
        /// Calls the base Initialize first because the mirrored-renderer check below reads
        /// blockController. Trigger groups are gathered including inactive ones, since Exit
        /// deactivates them. The default collider offsets are kept so snapping offsets can be
        /// undone.
        /// </summary>
        public void Initialize(BlockController controller, Rigidbody2D rBody, Rigidbody2D mirrorRBody)
        {
            Initialize(controller);

            this.rBody = rBody;
            this.mirrorRBody = mirrorRBody;

            triggerGroups = controller.GetComponentsInChildren<TriggerGroup>(true);
            dragableSnapping = controller.GetComponent<DragableSnapping>();
            originalErrorStateAnimator = controller.OriginalErrorState.GetComponent<Animator>();

            overlapCollider = controller.GetComponent<Collider2D>();
            defaultColliderOffset = overlapCollider.offset;

            if (mirrorRBody != null)
            {
                mirroredOverlapCollider = mirrorRBody.GetComponent<Collider2D>();
                defaultMirroredColliderOffset = mirroredOverlapCollider.offset;
            }

            if (controller.MirrorErrorState != null)
            {
                mirrorErrorStateAnimator = controller.MirrorErrorState.GetComponent<Animator>();
            }

            // Two fixed slots: index 0 holds the block's sprite collider and index 1 the mirrored
            // one, which stays null without a mirrored renderer and is skipped by the loops in
            // Enter and Exit.
            spriteColliders = new Collider2D[2];
            spriteColliders[0] = controller.BlockRenderer.GetComponent<Collider2D>();
            if(blockController.MirroredRenderer != null)
            {
                spriteColliders[1] = controller.MirroredRenderer.GetComponent<Collider2D>();
            }

        }

        public override void IntervalUpdate()
        {
            // check to see if the block is stable
            blockController.CheckBlockStability();
        }

        public override void NewUpdate()
        {
            // check snapping
            SnapOverlapColliders();

            // check for grid state (enable/disable trigger if block is off grid)
            CheckGridState();
        }

        public override void Enter()
        {
            // reset snap object
            dragableSnapping.SnappedObject = null;
            // set the objects rigid body to be kinematic, so the object will not move
            rBody.isKinematic = true;
            // call this manually to clear the previously applied forces and AddForce
            rBody.Sleep();
            // set the sorting layer name
            blockController.BlockRenderer.sortingLayerName = "Character";
            blockController.BlockRenderer.sortingOrder = SelectedSortingOrder;

            // do the same for the mirror if exists
            if (mirrorRBody != null)
            {
                mirrorRBody.isKinematic = true;
                mirrorRBody.Sleep();
            }

            // enable the FollowerSprite if there is a mirror
            if (blockController.MirrorTransform != null)
                blockController.MirrorTransform.enabled = true;
            // set the mirror sprite sorting layer name
            if (blockController.MirroredRenderer != null)
            {
                blockController.MirroredRenderer.sortingLayerName = "Character";
                blockController.MirroredRenderer.sortingOrder = SelectedSortingOrder - 1;
            }

            // Sprite colliders stay off while the block is held and are re-enabled in Exit.
            for(int i = 0; i < spriteColliders.Length; i++)
            {
                if (spriteColliders[i] != null) spriteColliders[i].enabled = false;
            }

            for (int i = 0; i < triggerGroups.Length; i++)
            {
                triggerGroups[i].gameObject.SetActive(true);
            }

            blockController.OriginalErrorState.SetActive(false);
            if (blockController.MirrorErrorState != null)
            {
                blockController.MirrorErrorState.SetActive(false);
            }

            // Pulls the UI control 0.5 toward the camera while selected; Exit sets z back to 0.
            blockController.UIControlTransform.localPosition = new Vector3(
                blockController.UIControlTransform.localPosition.x,
                blockController.UIControlTransform.localPosition.y,
                -0.5f);
            circleUiControl.SetActive(true);

            // With a controller there is no drag, so the triggers are checked at once. onGrid is
            // set false so that CheckGridState runs its re-entry branch on the next frame if the
            // block is snapped. An unsnapped block keeps its triggers enabled, because the leaving
            // branch only runs while onGrid is true.
            if (CursorController.UsingController)
            {
                // enable all triggers as if the block is supposed to be in grid
                for (int i = 0; i < triggerGroups.Length; i++)
                {
                    triggerGroups[i].enabled = true;
                    triggerGroups[i].ManualCheckIntersecting();
                }

                onGrid = false;
                // if the block is supposed to be in grid
                if (blockController.IsInGrid())
                {
                    // we reset it back to the valid placement state
                    blockController.OriginalErrorState.SetActive(true);
                    if (blockController.MirrorErrorState != null)
                    {
                        blockController.MirrorErrorState.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror physics is restored only for blocks of the Mirrored type. After the controller's
        /// CheckIntersecting, a pointer-driven block that is not snapped is dismissed; with a
        /// controller the block stays where it is.
        /// </summary>
        public override void Exit()
        {
            // allow the physics to be applied
            rBody.isKinematic = false;

            // reset sorting layer
            blockController.BlockRenderer.sortingLayerName = "Block";
            blockController.BlockRenderer.sortingOrder = UnselectedSortingOrder;

            if (blockController.BlockType == BlockController.BlockBehaviour.Mirrored && mirrorRBody != null)
            {
                mirrorRBody.isKinematic = false;
            }

            // reset the sorting layer for the mirror object
            if (blockController.MirrorTransform != null)
                blockController.MirrorTransform.enabled = false;
            // reset the sprite sorting layer name
            if (blockController.MirroredRenderer != null)
            {
                // reset the sorting layer for the mirrored sprite
                blockController.MirroredRenderer.sortingLayerName = "BlockMirrored";
                blockController.MirroredRenderer.sortingOrder = UnselectedSortingOrder;
            }

            for (int i = 0; i < spriteColliders.Length; i++)
            {
                if (spriteColliders[i] != null) spriteColliders[i].enabled = true;
            }

            blockController.CancelDeselect();
            blockController.CheckIntersecting();
            if(!CursorController.UsingController && !dragableSnapping.IsSnapped)
            {
                blockController.DismissBlock();
            }

            for (int i = 0; i < triggerGroups.Length; i++)
            {
                triggerGroups[i].gameObject.SetActive(false);
            }

            blockController.UIControlTransform.localPosition = new Vector3(
                blockController.UIControlTransform.localPosition.x,
                blockController.UIControlTransform.localPosition.y, 
                0);

            circleUiControl.SetActive(false);

            ResetColliderOffset();
        }
        public override void OnDestroy()
        {
            // call the OnDestroyBlock method of the controller
            blockController.OnDestroyBlock();
        }

        /// <summary>
        /// The overlap collider follows the snap target through its offset: the target position is
        /// converted to block-local space and added to the default offset. The mirrored collider
        /// gets x negated, so a local target of (2, 1) with zero defaults gives offsets (2, 1) and
        /// (-2, 1). Controller input, or having no target, restores the defaults.
        /// </summary>
        private void SnapOverlapColliders()
        {
            if (!CursorController.UsingController && dragableSnapping.SnappedObject != null)
            {
                // if we are snapped to an object
                // move the overlap collider instead of completely blocking it, so it will still call the OnTriggerEnter2D
                Vector3 pos = dragableSnapping.SnappedObject.position;
                Vector3 localPos = blockController.transform.InverseTransformPoint(pos);
                overlapCollider.offset = new Vector2(
                    localPos.x + defaultColliderOffset.x, 
                    localPos.y + defaultColliderOffset.y);
                // if the block has a mirrored collider, offset the collider
                if (mirroredOverlapCollider != null && mirroredOverlapCollider.gameObject.activeSelf)
                {
                    mirroredOverlapCollider.offset = new Vector2(
                        -localPos.x + defaultMirroredColliderOffset.x,
                        localPos.y + defaultMirroredColliderOffset.y);
                }
            } else
            {
                ResetColliderOffset();
            }
        }

        /// <summary>
        /// Entering the grid enables every trigger group and checks intersections at once; leaving
        /// disables them and sets both error states to true.
        /// </summary>
        private void CheckGridState()
        {
            // if the block just got back into grid
            if (!onGrid && dragableSnapping.IsSnapped)
            {
                for (int i = 0; i < triggerGroups.Length; i++)
                {
                    triggerGroups[i].enabled = true;
                    triggerGroups[i].ManualCheckIntersecting();
                }
                onGrid = true;
            }
            else if (onGrid && !dragableSnapping.IsSnapped)
            {
                for (int i = 0; i < triggerGroups.Length; i++)
                {
                    triggerGroups[i].enabled = false;
                }
                blockController.SetMirrorErrorState(true);
                blockController.SetOriginalErrorState(true);
                onGrid = false;
            }
        }

        /// <summary>
        /// Touches the mirrored collider only while its object is active, matching
        /// SnapOverlapColliders.
        /// </summary>
        private void ResetColliderOffset()
        {
            overlapCollider.offset = defaultColliderOffset;
            if (mirroredOverlapCollider != null && mirroredOverlapCollider.gameObject.activeSelf)
            {
                mirroredOverlapCollider.offset = defaultMirroredColliderOffset;
            }
        }

        /// <summary>
        /// The original error state is shown for pointer input, or for a controller when the block
        /// is in the grid. The mirror error state also needs either a snapped target below y = 0,
        /// or, when not snapped, a block more than 1 unit from y = 0. Because &amp;&amp; binds
        /// tighter than ||, these are the two alternatives.
        /// </summary>
        public void AutoDeselect()
        {
            // if using the controller or is on the grid
            if (!CursorController.UsingController || blockController.IsInGrid())
            {   
                // we set the error states to be valid by default
                blockController.OriginalErrorState.SetActive(true);
                if (blockController.MirrorErrorState != null && (dragableSnapping.SnappedObject != null &&  dragableSnapping.SnappedObject.position.y < 0 ||
                    (dragableSnapping.SnappedObject == null && Mathf.Abs(blockController.transform.position.y) > 1.0f)))
                {
                    blockController.MirrorErrorState.SetActive(true);
                }
            }

            // if not using controller, we will show animation for error state
            if (!CursorController.UsingController)
            {

                originalErrorStateAnimator.SetBool("Held", false);
                if (mirrorErrorStateAnimator && blockController.MirrorErrorState.activeInHierarchy)
                {
                    mirrorErrorStateAnimator.SetBool("Held", false);
                }

                // deselect the object after some time
                if (deselectTimer != null) blockController.StopCoroutine(deselectTimer);
                deselectTimer = blockController.StartCoroutine(StartDeselectTimer());
            }
        }

        /// <summary>
        /// Hides both error states and stops a pending deselect timer, so OnDeselect from an
        /// earlier AutoDeselect does not fire.
        /// </summary>
        public void CancelDeselect()
        {
            blockController.OriginalErrorState.SetActive(false);

            if (blockController.MirrorErrorState != null)
            {
                blockController.MirrorErrorState.SetActive(false);
            }

            if (blockController.OriginalErrorState.activeInHierarchy)
            {
                originalErrorStateAnimator.SetBool("Held", true);
            }
            if (mirrorErrorStateAnimator && blockController.MirrorErrorState.activeInHierarchy)
            {
                mirrorErrorStateAnimator.SetBool("Held", true);
            }

            if (deselectTimer != null) blockController.StopCoroutine(deselectTimer);
        }

        public void OnBeginDrag()
        {
            dragStartPosition = new Vector2(blockController.transform.position.x, blockController.transform.position.y);
            // Uses real time so the speed measure ignores Time.timeScale.
            dragStartTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Uses the average speed over the whole drag: 5 units moved in 0.1 seconds gives 50, above
        /// the threshold of 25, so the block is dismissed. Snapped blocks are not measured.
        /// </summary>
        public void OnEndDrag()
        {
            float speed = 0;
            if (!dragableSnapping.IsSnapped)
            {
                float dragDuration = Time.realtimeSinceStartup - dragStartTime;
                float distance = (new Vector2(blockController.transform.position.x, blockController.transform.position.y) - dragStartPosition).magnitude;
                speed = distance / dragDuration;

                if (speed > dragRewindSpeedThreshold)
                {
                    blockController.DismissBlock();
                }
            }
        }

        /// <summary>
        /// Hint status is refreshed after 0.1 seconds and the block is deselected 3 seconds after
        /// that, 3.1 seconds in total.
        /// </summary>
        private IEnumerator StartDeselectTimer()
        {
            yield return new WaitForSeconds(0.1f);
            HintsManager.UpdateHintsStatus();
            yield return new WaitForSeconds(3);
            blockController.OnDeselect();
        }
    }

}
