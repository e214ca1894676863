/*
 * Runs one puzzle block through its selected, unselected, rewinding and hint states, and keeps a
 * static registry of every live block so that navigation, stability checks and intersection tests
 * can look across all of them. Input arrives as pointer and drag events or as controller move,
 * rotate, confirm, dismiss and swap calls, and each is routed by comparing the current state
 * object. The physics side tracks when a placed block comes to rest, then checks it for overlaps
 * and dissolves it if it rests off the grid's angle or column. A static spawn position lets a
 * swapped-out block hand its grid cell to the next spawned block.
 */
namespace Zenrovan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Zenrovan.Animations;
    using Zenrovan.Audio;
    using Zenrovan.Collections.InventorySystem;
    using Zenrovan.Events;
    using Zenrovan.FauxPhysics.Triggers;
    using Zenrovan.Recording;
    using Zenrovan.Utility;
    using Zenrovan.UserInput;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Block Controller.
    /// </summary>
    public class BlockController : FastBehaviour, ISpawnable, IMoveHandler, IRotateBlockHandler, IConfirmButtonHandler, IDismissButtonHandler, ISwapBlockHandler, IDropHandler
    {
        /// <summary>
        /// Grid bounds in world units that controller movement, spawning and IsInGrid share.
        /// Columns sit on odd x values from -9 to 9, and rows run from -7.13 to 7.13 in steps of
        /// GridStepSize with a gap of GridMirrorLineSize around y = 0.
        /// </summary>
        public static float GridMaxX = 9.0f;
        public static float GridMinX = -9.0f;
        public static float GridMinY = -7.13f;
        public const float GridMaxY = 7.13f;
        /// <summary>
        /// One controller move shifts the block by this many units. Crossing the mirror line adds
        /// GridMirrorLineSize, so the rows at -1.13 and 1.13 are 2.26 apart.
        /// </summary>
        public const float GridStepSize = 2.0f;
        public const float GridMirrorLineSize = 0.26f;

        [HideInInspector]
        public MatchTarget matchTarget;
        [SerializeField, Tooltip("The block type")]
        private BlockBehaviour blockType;
        [SerializeField, Tooltip("The dissolve sound effects to play")]
        private AudioCollection dissolveAudio;
        [SerializeField, Tooltip("The destroy sound effects to play")]
        private AudioCollection destroyeAudio = null;
        [SerializeField, Tooltip("Blocks Inventory")]
        private Inventory inventory;
        [SerializeField, Tooltip("PrefabConnection for this block")]
        private PrefabConnection prefabConnection;
        [SerializeField, Tooltip("Missplacement Analytics data")]
        private AnalyticData.CustomAnalytics missplacementAnalytics;
        [SerializeField, Tooltip("Rotations Analytics data")]
        private AnalyticData.CustomAnalytics rotationsAnalytics;
        [SerializeField, Tooltip("The error object to display")]
        private GameObject originalErrorState;
        [SerializeField, Tooltip("The error object to display")]
        private GameObject mirrorErrorState;
        [SerializeField, Tooltip("Block sprite renderer")]
        private SpriteRenderer blockRenderer;
        [SerializeField, Tooltip("Mirrored block sprite renderer")]
        private SpriteRenderer mirroredRenderer;
        [SerializeField, Tooltip("MirrorTransform component on mirrored block")]
        private MirrorTransform mirrorTransform;
        [SerializeField, Tooltip("Material for dissolve effect")]
        private Material dissolveMaterial;
        [SerializeField, Tooltip("CrossPlatformUserInput for snapping the block to user finger on spawn")]
        private CrossPlatformUserInput userInput;
        [SerializeField, Tooltip("UI Control Transform")]
        private Transform uiControlTransform;
        [SerializeField, Tooltip("DotweenRotation for rotating clockwise")]
        private DotweenRotation rotateClockwise;
        [SerializeField, Tooltip("DotweenRotation for rotating anti-clockwise")]
        private DotweenRotation rotateAntiClockwise;
        /// <summary>
        /// Angle in degrees. IsUnstable compares it with the distance from the nearest multiple of
        /// 90, and CheckBlockStability compares it with the change in z rotation between checks.
        /// </summary>
        [SerializeField, Tooltip("The max rotation from a right angle that the block can sit at")]
        private float rotationErrorThreshold = 10.0f;
        /// <summary>
        /// Used in two ways. CheckBlockStability and IsPositionWithinErrorThreshold compare it with
        /// a squared distance, so 0.1 allows about 0.316 units. IsUnstable compares it with a plain
        /// x offset from an odd column.
        /// </summary>
        [SerializeField, Tooltip("The max rotation from a right angle that the block can sit at")]
        private float positionErrorThreshold = 0.1f;
        [SerializeField, Tooltip("The collection of sounds to play when we collide")]
        private AudioCollection collisionSounds;
        [SerializeField, Tooltip("The options to use for collision sounds")]
        private AudioSetting collisionAudioSetting;
        /// <summary>
        /// Collision force that maps to volume 1; lower forces scale down linearly.
        /// </summary>
        [SerializeField, Tooltip("The force that triggers full volume sounds")]
        private float fullVolumeForce = 10.0f;

        /// <summary>
        /// Methods to invoke when spawned.
        /// </summary>
        [SerializeField, Tooltip("Methods to invoke when spawned")]
        private UnityEngine.Events.UnityEvent onSpawned;

        /// <summary>
        /// Methods to invoke when destroyed.
        /// </summary>
        [SerializeField, Tooltip("Methods to invoke when destroyed")]
        private UnityEngine.Events.UnityEvent onDestroy;

        /// <summary>
        /// Methods to invoke when deselected.
        /// </summary>
        [SerializeField, Tooltip("Methods to invoke when deselected")]
        private UnityEngine.Events.UnityEvent onDeselect;
        
        /// <summary>
        /// Registry of every block, hints included. Awake adds each block. OnDestroyBlock and
        /// OnDestroyHint remove them, and AllBlocksStable also prunes destroyed entries.
        /// </summary>
        private static List<BlockController> controllers = new List<BlockController>();
        /// <summary>
        /// Spawn override shared by all blocks. OnSwapBlock writes it, and OnSpawn reads it and
        /// resets it to Vector3.zero, which OnSpawn treats as no override.
        /// </summary>
        private static Vector3 spawnPosition;

        private Rigidbody2D rBody;
        /// <summary>
        /// Second Rigidbody2D found under the block, taken as the mirrored copy; it stays null when
        /// only one body exists.
        /// </summary>
        private Rigidbody2D mirrorRBody;
        private Destroy destroy;
        private Animator animator;
        private DotweenAnimator dotweenAnimator;
        private Trigger[] triggers;
        /// <summary>
        /// Result of the last CheckBlockStability run. IsUnstable and IsStable read it, and a
        /// change from false to true triggers the intersection check.
        /// </summary>
        private bool isSleeping;
        /// <summary>
        /// Set once by ForceDissolve so the dissolve runs at most once and IsUnstable stops
        /// reporting afterwards.
        /// </summary>
        private bool dead;
        /// <summary>
        /// Pose seen on the previous CheckBlockStability call, used to measure movement between
        /// calls.
        /// </summary>
        private Vector3 previousPosition;
        private float previousRotation;
        private Vector3 previousMirroredPosition;
        private float previousMirroredRotation;
        private ComponentSnapshot componentSnapshot;
        private ParticleSystem originalErrorStateParticleSystem;
        private ParticleSystem mirrorErrorStateParticleSystem;
        private GameObject eventTriggerObject;

        /// <summary>
        /// State object that receives update and destroy callbacks; state identity is also what the
        /// input handlers compare against to decide behaviour.
        /// </summary>
        private BaseBlockState currentState;
        [SerializeField]
        private BlockSelectedState blockSelectedState = null;
        [SerializeField]
        private BlockUnselectedState blockUnselectedState = null;
        [SerializeField]
        private BlockRewindingState blockRewindingState = null;
        [SerializeField]
        private BlockHintState blockHintState = null;

        /// <summary>
        /// Gets a value indicating whether all blocks are stable.
        /// </summary>
        public static bool AllBlocksStable
        {
            // The first pass runs backwards so RemoveAt does not skip entries, and Unity's null
            // check also drops destroyed blocks. An empty registry returns true.
            get
            {
                // First remove any null blocks
                for (int i = controllers.Count - 1; i >= 0; i--)
                {
                    if (controllers[i] == null)
                    {
                        controllers.RemoveAt(i);
                    }
                }

                // Then check the state of all the blocks
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (controllers[i] != null)
                    {
                        // One block that is still moving, or still kinematic, makes the whole set
                        // unstable.
                        if (controllers[i].IsStable() == false)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the collection of gameobjects to ignore for intersection.
        /// </summary>
        public List<GameObject> IgnoreList
        {
            // Returns the child rigidbody objects of the first registered block whose body is
            // kinematic, so intersection tests skip that block's own parts. It returns null when
            // no block is kinematic, so callers must accept null.
            get
            {
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (controllers[i] != null)
                    {
                        if (controllers[i].rBody)
                        {
                            if (controllers[i].rBody.isKinematic)
                            {
                                return controllers[i].GetComponentsInChildren<Rigidbody2D>().Select(item => item.gameObject).ToList();
                            }
                        }
                        else
                        {
                            Debug.LogWarning(controllers[i].name + " does not have a rigidbody component");
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BlockController"/> is selected.
        /// </summary>
        public bool IsSelected
        {
            // Selection is defined purely by which state object is current.
            get { return currentState == blockSelectedState; }
        }


        public BlockBehaviour BlockType
        {
            get { return blockType; }
        }

        public Inventory Inventory
        {
            get { return inventory; }
        }

        public PrefabConnection PrefabConnection
        {
            get { return prefabConnection; }
        }

        public GameObject OriginalErrorState
        {
            get { return originalErrorState; }
        }

        public GameObject MirrorErrorState
        {
            get { return mirrorErrorState; }
        }

        public SpriteRenderer BlockRenderer
        {
            get { return blockRenderer; }
        }

        public SpriteRenderer MirroredRenderer
        {
            get { return mirroredRenderer; }
        }

        public MirrorTransform MirrorTransform
        {
            get { return mirrorTransform; }
        }

        public Transform UIControlTransform
        {
            get { return uiControlTransform; }
        }

        public UnityEngine.Events.UnityEvent OnDestroyEvent
        {
            get { return onDestroy; }
        }

        public static List<BlockController> AllBlockControllers
        {
            get { return controllers;  }
        }

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
            // Components are cached once here; later methods use these fields without null checks,
            // except for the mirror body and error state.
            this.rBody = this.GetComponent<Rigidbody2D>();
            this.destroy = this.GetComponent<Destroy>();
            this.animator = this.GetComponent<Animator>();
            this.triggers = this.GetComponentsInChildren<Trigger>(true);
            this.componentSnapshot = this.GetComponent<ComponentSnapshot>();
            this.originalErrorStateParticleSystem = originalErrorState.GetComponent<ParticleSystem>();
            // Requires an EventTrigger somewhere under the block, including inactive children, or
            // this line throws. Lock and Rewind toggle that object to disable and enable pointer
            // input.
            this.eventTriggerObject = this.GetComponentInChildren<EventTrigger>(true).gameObject;
            this.dotweenAnimator = this.GetComponent<DotweenAnimator>();

            if (mirrorErrorState != null)
            {
                this.mirrorErrorStateParticleSystem = mirrorErrorState.GetComponent<ParticleSystem>();
            }

            // Inactive children are included so a mirror body that starts hidden is still found.
            // Element 1 is taken as the mirror.
            Rigidbody2D[] rBodies = this.GetComponentsInChildren<Rigidbody2D>(true);
            if (rBodies.Length > 1)
            {
                this.mirrorRBody = rBodies[1];
            }
            
            // Registers before the states start, so state Enter logic can already see this block
            // in the registry.
            controllers.Add(this);

            // Initialize the states
            blockSelectedState.Initialize(this, rBody, mirrorRBody);
            blockUnselectedState.Initialize(this);
            blockRewindingState.Initialize(this);
            blockHintState.Initialize(this);

            // A new block starts selected, and Enter is called directly because ChangeState would
            // skip a change to the same state.
            this.currentState = blockSelectedState;
            this.currentState.Enter();
        }

        /// <summary>
        /// Update.
        /// </summary>
        protected override void IntervalUpdate()
        {
            // Both update callbacks only forward to the current state, so per-frame behaviour
            // lives entirely in the state objects.
            this.currentState.IntervalUpdate();
        }

        /// <summary>
        /// New Update.
        /// </summary>
        protected override void NewUpdate()
        {
            this.currentState.NewUpdate();
        }

        /// <summary>
        /// OnDestroy.
        /// </summary>
        private void OnDestroy()
        {
            this.currentState.OnDestroy();
        }

        /// <summary>
        /// OnCollisionEnter2D
        /// </summary>
        /// <param name="collision">The object we hit</param>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Only hits against objects on the block's own layer with a force above 1 make sound.
            // For example, a force of 5 with fullVolumeForce 10 plays at volume 0.5, and 15 clamps
            // to 1.
            if (collision.gameObject.layer == this.gameObject.layer && collision.GetForce(this.rBody, null) > 1.0f)
            {
                float volume = Mathf.Clamp01(collision.GetForce(this.rBody, null) / this.fullVolumeForce);
                // The returned source may be null, in which case the volume is left alone.
                AudioSource source = Singleton<AudioManager>.Instance.PlayWorldAudio(this.collisionSounds.RandomClip, this.transform.position, this.collisionAudioSetting, 0);
                if (source != null)
                {
                    source.volume = volume;
                }
            }
        }

        /// <summary>
        /// Clears the Showing flag on every registered block, which also removes them from
        /// GetNextBlock's candidates because it filters on that flag.
        /// </summary>
        public static void HideAllBlocks()
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                controllers[i].animator.SetBool("Showing", false);
            }
        }

        /// <summary>
        /// OnDestroyBlock.
        /// </summary>
        public void OnDestroyBlock()
        {
            
            // Unregisters the block, returns its prefab to the inventory so it can be placed
            // again, raises the destroy event and then refreshes hint status with the block
            // already gone from the registry.
            controllers.Remove(this);
            this.inventory.AddItem(this.prefabConnection);
            this.onDestroy.Invoke();
            HintsManager.UpdateHintsStatus();
        }

        /// <summary>
        /// OnDestroyHint
        /// </summary>
        public void OnDestroyHint()
        {
            // Hints only leave the registry; they are not returned to the inventory.
            controllers.Remove(this);
        }

        /// <summary>
        /// SetAsHint.
        /// </summary>
        public void SetAsHint()
        {
            // Sets the state directly instead of calling ChangeState, so the previous state gets
            // no Exit call. Once set, ChangeState refuses every later change.
            this.currentState = this.blockHintState;
            this.currentState.Enter();
        }

        /// <summary>
        /// HintBlockFadeIn.
        /// </summary>
        public void HintBlockFadeIn()
        {
            this.animator.SetBool("HintBlockFadeIn", true);
        }

        /// <summary>
        /// HintBlockFadeOut.
        /// </summary>
        public void HintBlockFadeOut()
        {
            this.animator.SetBool("HintBlockFadeIn", false);
        }

        /// <summary>
        /// OnMirrorEntered.
        /// </summary>
        public void OnMirrorEntered()
        {
            // Shows the mirrored body when the block crosses into the mirror area; hint blocks get
            // the body but no fade-in animation.
            if (this.mirrorRBody != null)
            {
                this.mirrorRBody.gameObject.SetActive(true);
            }

            if (this.currentState != this.blockHintState)
            {
                this.animator.SetBool("MirrorBlockFadeIn", true);
            }
        }

        /// <summary>
        /// OnMirrorExited.
        /// </summary>
        public void OnMirrorExited()
        {
            if (this.mirrorRBody != null)
            {
                this.mirrorRBody.gameObject.SetActive(false);
            }

            this.animator.SetBool("MirrorBlockFadeIn", false);
        }

        public void TryDissolve()
        {
            // Only dissolves when the body is non-kinematic, and the sound plays even if
            // ForceDissolve returns early because the block is already dead.
            if (!this.rBody.isKinematic)
            {
                this.ForceDissolve();
                this.dissolveAudio.PlayRandomClip();
            }
        }

        /// <summary>
        /// Dissolve.
        /// </summary>
        public void ForceDissolve()
        {
            if (this.dead)
            {
                return;
            }

            this.dead = true;

            if (this.blockRenderer != null)
            {
                // The dissolve material is assigned as a shared material, replacing the renderer's
                // material reference instead of making a per-instance copy.
                this.blockRenderer.sharedMaterial = this.dissolveMaterial;
            }

            if (this.mirroredRenderer != null)
            {
                this.mirroredRenderer.sharedMaterial = this.dissolveMaterial;
                // The mirrored sprite is drawn at alpha 150/255, about 0.59, during the dissolve.
                this.mirroredRenderer.color = new Color(1, 1, 1, 150/255f);
            }

            this.animator.SetTrigger("Dissolve");
        }

        public void TryInvokeDeselectionEvent(GlobalEvent ev)
        {
            // Raises the global event only while the block's body is non-kinematic.
            if (!this.rBody.isKinematic)
            {
                ev.InvokeGlobal();
            }
        }

        public void TryDeselect()
        {
            // Deselects only while the body is kinematic.
            if (this.rBody.isKinematic)
            {
                this.OnDeselect();
            }
        }

        public void TryDismiss()
        {
        }

        public void TryDestroy()
        {
            // Destruction goes straight to Destroy on the game object with no sound, so teardown
            // continues in OnDestroy and the state's OnDestroy.
            this.TryDestroyWithoutSound();
        }

        public void TryDestroyWithoutSound()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// CheckIntersecting
        /// </summary>
        public void CheckIntersecting()
        {
            // Inactive triggers are skipped. The first overlap found dismisses the block, counts
            // one misplacement and stops the loop.
            for (int i = 0; i < this.triggers.Length; i++)
            {
                if (!this.triggers[i].gameObject.activeSelf)
                {
                    continue;
                }

                if (this.triggers[i].IsIntersecting(this.IgnoreList))
                {
                    this.DismissBlock();
                    this.missplacementAnalytics.Increment(1);
                    break;
                }
            }

            // Controllers with players not happy putting blocks outside of the grid
            if (CursorController.UsingController && !this.IsInGrid())
            {
                this.DismissBlock();
            }
        }

        /// <summary>
        /// AutoDeselect
        /// </summary>
        public void AutoDeselect()
        {
            // Deselection timing is owned by the selected state, even when another state is
            // current.
            this.blockSelectedState.AutoDeselect();
        }

        /// <summary>
        /// CancelDeselect
        /// </summary>
        public void CancelDeselect()
        {
            this.blockSelectedState.CancelDeselect();
        }

        /// <summary>
        /// OnSelect
        /// </summary>
        public void OnSelect()
        {
            this.ChangeState(this.blockSelectedState);
        }

        /// <summary>
        /// OnDeselect
        /// </summary>
        public void OnDeselect()
        {
            // Hint blocks ignore deselection entirely, including the onDeselect event.
            if (this.currentState == this.blockHintState)
            {
                return;
            }

            this.onDeselect.Invoke();
            this.ChangeState(this.blockUnselectedState);
        }

        /// <summary>
        /// SetOriginalErrorState.
        /// </summary>
        public void SetOriginalErrorState(bool error)
        {
            // The particle module is a struct view, so assigning its color writes straight through
            // to the particle system.
            var module = this.originalErrorStateParticleSystem.colorOverLifetime;
            module.color = (!error ? Color.white : Color.red);
        }

        /// <summary>
        /// SetMirrorErrorState.
        /// </summary>
        public void SetMirrorErrorState(bool error)
        {
            // Blocks without a mirror particle system skip this silently.
            if (!this.mirrorErrorStateParticleSystem)
            {
                return;
            }

            var module = this.mirrorErrorStateParticleSystem.colorOverLifetime;
            module.color = (!error ? Color.white : Color.red);
        }

        /// <summary>
        /// Event handler for spawn.
        /// </summary>
        public void OnSpawn()
        {
            // Not new platforms
            if (!CursorController.UsingController)
            {
                // Press on mouse
                var ped = new PointerEventData(EventSystem.current);
                // With a mouse or touch, a synthetic pointer-down makes the block react as if
                // pressed, then it jumps under the pointer.
                ExecuteEvents.Execute(
                gameObject,
                ped,
                ExecuteEvents.pointerDownHandler);

                // Change block position
                Vector3 touchPos = Camera.main.ScreenToWorldPoint(userInput.mousePosition - new Vector3(0, 0, Camera.main.transform.position.z));
                this.transform.position = new Vector3(touchPos.x, touchPos.y, this.transform.position.z);
            }
            else
            {
                // Check for override set by MirrorSpawnLine
                if (spawnPosition == Vector3.zero)
                {
                    // A camera z angle above 150 degrees counts as flipped, so the spawn corner
                    // moves from top-right (9, 7.13) to bottom-left (-9, -7.13).
                    bool rotatedCamera = Camera.main.transform.localEulerAngles.z > 150;
                    if (rotatedCamera)
                    {
                        spawnPosition = new Vector3(GridMinX, GridMinY, 0);
                    }
                    else
                    {
                        spawnPosition = new Vector3(GridMaxX, GridMaxY, 0);
                    }
                }

                this.transform.position = spawnPosition;
                // Cleared right after use so only one spawn consumes a swap position.
                spawnPosition = Vector3.zero;

                this.OriginalErrorState.SetActive(false);
                if (this.MirrorErrorState != null)  // CircleAngle blocks don't have this
                {
                    this.MirrorErrorState.SetActive(false);
                }
                // Passing through the unselected state forces Exit and Enter on the selected
                // state, which ChangeState alone would skip because Awake already made it current.
                this.ChangeState(this.blockUnselectedState); // Change state to initialize correctly
                this.ChangeState(this.blockSelectedState);
            }

            // Simulate drag
            this.OnBeginDrag();

            // The drag is begun before onSpawned listeners run and before the block takes
            // event-system focus.
            this.onSpawned.Invoke();
            EventSystem.current.SetSelectedGameObject(this.gameObject);
        }

        IEnumerator MoveToSpawnPosition()
        {
            // Polls once per frame until the snapshot stops recording, then applies and clears the
            // shared spawn position.
            while (this.componentSnapshot.Recording)
            {
                yield return null;
            }

            this.transform.position = spawnPosition;
            spawnPosition = Vector3.zero;
        }

        /// <summary>
        /// Lock.
        /// </summary>
        public void Lock()
        {
            // Lock deselects, records a snapshot for later Rewind, disables pointer input and
            // stops any MatchTarget coroutines on the block.
            this.OnDeselect();
            if (this.componentSnapshot != null)
            {
                this.componentSnapshot.Record();
            }

            this.eventTriggerObject.SetActive(false);

            MatchTarget mt = this.GetComponent<MatchTarget>();
            if (mt != null)
            {
                // Stop rotate match routine
                mt.StopAllCoroutines();
            }
        }

        /// <summary>
        /// Rewind.
        /// </summary>
        public void Rewind()
        {
            if (this.componentSnapshot != null)
            {
                // Restores the recorded snapshot and re-enables input, then returns to the
                // unselected state; a hint block stays in its hint state because ChangeState
                // refuses.
                this.componentSnapshot.Rewind();
            }

            this.eventTriggerObject.SetActive(true);
            this.ChangeState(this.blockUnselectedState);
        }   

        public void PreRewind()
        {
            // Called before Rewind so the block is in the rewinding state while the snapshot is
            // restored.
            this.ChangeState(this.blockRewindingState);
        }   

        /// <summary>
        /// CheckBlockStability.
        /// Checks if the block is unstable.  E.g. knocked off it;s position.
        /// If it has, Dissolves it.
        /// </summary>
        public void CheckBlockStability()
        {
            // This local shadows the field; the field is updated only after the transition check
            // below.
            bool isSleeping = false;

            // IsSleeping optimisation: when asleep don't test everytime
            if (this.rBody.isKinematic == false)
            {
                var rotation = transform.eulerAngles;
                // Euler z lies in 0 to 360, so this raw difference treats 359 and 1 as 358 degrees
                // apart.
                if (Mathf.Abs(rotation.z - previousRotation) <= this.rotationErrorThreshold)
                {
                    var diff = transform.position - previousPosition;
                    // Squared distance compared with the threshold: with 0.1, a move of 0.3 units
                    // (0.09) counts as still and 0.4 (0.16) does not.
                    if (diff.sqrMagnitude <= this.positionErrorThreshold)
                    {
                        if (this.mirrorRBody)
                        {
                            var rot = this.mirrorRBody.transform.eulerAngles;
                            if (Mathf.Abs(rot.z - previousMirroredRotation) <= this.rotationErrorThreshold)
                            {
                                var d = this.mirrorRBody.transform.position - previousMirroredPosition;
                                if (d.sqrMagnitude <= this.positionErrorThreshold)
                                {
                                    isSleeping = true;
                                }
                                else
                                {
                                    isSleeping = false;
                                }
                            }
                            else
                            {
                                isSleeping = false;
                            }
                        }
                        else
                        {
                            isSleeping = true;
                        }
                    }
                    else
                    {
                        isSleeping = false;
                    }
                }
                else
                {
                    isSleeping = false;
                }
            }
            else
            {
                isSleeping = false;
            }

            // The pose is stored after the comparison so the next call measures movement since
            // this one.
            previousPosition = transform.position;
            previousRotation = transform.eulerAngles.z;

            if (this.mirrorRBody)
            {
                previousMirroredPosition = this.mirrorRBody.transform.position;
                previousMirroredRotation = this.mirrorRBody.transform.eulerAngles.z;
            }

            // The intersection check runs only on the call where the block first comes to rest,
            // not on every resting call.
            if (this.isSleeping == false)
            {
                if (isSleeping)
                {
                    this.CheckIntersectingIfNotSelected();
                }
            }
            
            this.isSleeping = isSleeping;

            // Checked after the field update, so instability is judged only once the block has
            // settled. The mirror body counts only while it is active.
            if (this.IsUnstable(this.rBody) || (this.mirrorRBody && this.mirrorRBody.gameObject.activeSelf && this.IsUnstable(this.mirrorRBody)))
            {
                this.TryDissolve();
            }
        }

        public bool IsPositionWithinErrorThreshold(Vector3 position)
        {
            // Squared distance against the threshold, the same measure used in
            // CheckBlockStability.
            return (this.transform.position - position).sqrMagnitude <= this.positionErrorThreshold;
        }

        public bool IsPositionWithinErrorThreshold(Vector3 position, Vector3 mirrorPosition)
        {
            if (this.MirrorTransform == null)
            {
                return this.IsPositionWithinErrorThreshold(position);
            }

            // When a mirror transform exists, both the block and its mirror must be within the
            // threshold of their targets.
            return this.IsPositionWithinErrorThreshold(position) && (this.MirrorTransform.transform.position - mirrorPosition).sqrMagnitude <= this.positionErrorThreshold;
        }

        public bool IsRotationWithinErrorThreshold(Quaternion rotation)
        {
            // Quaternion.Angle returns degrees in 0 to 180, which avoids the wraparound of
            // comparing raw Euler angles.
            return Quaternion.Angle(this.transform.rotation, rotation) <= this.rotationErrorThreshold;
        }

        /// <summary>
        /// IsHint.
        /// </summary>
        /// <returns>True if the block is a hint.</returns>
        public bool IsHint()
        {
            return this.currentState == this.blockHintState;
        }

        /// <summary>
        /// Sets this game object as the first gameobject selected by the event system.
        /// </summary>
        public void OnBeginDrag()
        {
            // Drag handling lives in the selected state, so both drag calls forward there
            // regardless of the current state.
            this.blockSelectedState.OnBeginDrag();
        }

        /// <summary>
        /// Selects the next available block when dragging has ended.
        /// </summary>
        public void OnEndDrag()
        {
            this.blockSelectedState.OnEndDrag();
        }
        
        /// <summary>
        /// On Move.
        /// </summary>
        public void OnMove(AxisEventData eventData)
        {
            // On a flipped camera every direction is reversed so that input still matches what the
            // player sees on screen.
            bool rotatedCamera = Camera.main.transform.localEulerAngles.z > 150;
            if (rotatedCamera)
            {
                switch (eventData.moveDir)
                {
                case MoveDirection.Left:
                    eventData.moveDir = MoveDirection.Right;
                    break;
                case MoveDirection.Right:
                    eventData.moveDir = MoveDirection.Left;
                    break;
                case MoveDirection.Up:
                    eventData.moveDir = MoveDirection.Down;
                    break;
                case MoveDirection.Down:
                    eventData.moveDir = MoveDirection.Up;
                    break;
                }
            }

			if (this.currentState == this.blockSelectedState)
			{
				// A selected block off the grid snaps to the corner that OnSpawn uses and shows
				// both error states instead of moving.
				if (this.IsInGrid() == false)
				{
                    // Block off grid
                    if (rotatedCamera)
                    {
                        this.transform.position = new Vector3(GridMinX, GridMinY, 0);
                    }
                    else
                    {
                        this.transform.position = new Vector3(GridMaxX, GridMaxY, 0);
                    }
                    
                    this.OriginalErrorState.SetActive(true);
                    if (this.MirrorErrorState != null)
                    {
                        this.MirrorErrorState.SetActive(true);
                    }
				}
				else
				{
					switch (eventData.moveDir)
					{
					case MoveDirection.Up:
                            // Steps up only below 6.63, so the top row 7.13 is the last reachable.
                            // From -1.13 the step is 2.26, landing at 1.13 across the mirror gap;
                            // from other rows it is 2.
                            if (this.transform.position.y < GridMaxY - 0.5f)
                            {
                                // Step over the mirror line
                                if (this.transform.position.y > -1.5f && this.transform.position.y < 0)
                                {
                                    this.transform.Translate(Vector3.up * (GridMirrorLineSize + GridStepSize), Space.World);
                                }
                                else
                                {
                                    this.transform.Translate(Vector3.up * GridStepSize, Space.World);
                                }
                            }
						break;
					case MoveDirection.Down:
                            // The mirror of the up case: from 1.13 a step down lands at -1.13, and
                            // moves stop at the bottom row -7.13.
                            if (this.transform.position.y > (GridMinY + 0.5f))
                            {
                                // Step over the mirror line
                                if (this.transform.position.y > 0 && this.transform.position.y < 1.5f)
                                {
                                    this.transform.Translate(Vector3.down *  (GridMirrorLineSize + GridStepSize), Space.World);
                                }
                                else
                                {
                                    this.transform.Translate(Vector3.down *  GridStepSize, Space.World);
                                }
                            }
						break;
					case MoveDirection.Left:
						// Horizontal steps stop at the outer columns, with the 0.5 margins keeping
						// moves from -9 or 9 inside the grid.
						if (this.transform.position.x > GridMinX + 0.5f)
						{
							this.transform.Translate(Vector3.left * GridStepSize, Space.World);
						}
						break;
					case MoveDirection.Right:
						if (this.transform.position.x < GridMaxX - 0.5f)
						{
							this.transform.Translate(Vector3.right * GridStepSize, Space.World);
						}
						break;
					}
				}
			}
			else if (this.currentState == this.blockUnselectedState)
			{
				// An unselected block passes focus on to the nearest showing block in the pressed
				// direction.
				GameObject newObject = GetNextBlock(eventData.moveDir, this.transform);

				// If auto assist fails to find closest controller, rely on up and down button's
				// when looking for a side block 
				if (newObject == null)
				{
					// Only left and right fall back to a block button; up or down with no block
					// found leaves focus unchanged.
					if (eventData.moveDir == MoveDirection.Right || eventData.moveDir == MoveDirection.Left)
					{
						BlockButtonController bBtn = BlockButtonController.GetNextAvailableBlockButton(false, false);
						if (bBtn != null)
						{
							newObject = bBtn.gameObject;
						}
					}
				}
				
				// Ensure the new object is valid before we set it
				if (newObject != null)
				{
					EventSystem.current.SetSelectedGameObject(newObject);
				}
			}
        }

        /// <summary>
        /// OnConfirmButton.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnConfirmButton(BaseEventData eventData)
        {
            // Input is ignored while the block's UI controls are hidden. The mLog calls only log
            // fixed markers.
            if (this.UIControlTransform.gameObject.activeSelf)
            {
                NotificationManager.mLog("111");
                if (this.currentState == this.blockSelectedState)
                {
                    NotificationManager.mLog("222");
                    if (this.matchTarget != null)
                    {
                        NotificationManager.mLog("333");
                        // The match check runs before TryDeselect, which deselects only while the
                        // body is kinematic.
                        this.matchTarget.CheckPosition(true);
                    }

                    this.TryDeselect();               
                }
                else if (this.currentState == this.blockUnselectedState)
                {
                    NotificationManager.mLog("4444");
                    var ped = new PointerEventData(EventSystem.current);
                    // Confirming an unselected block simulates a pointer press, the same way a
                    // mouse spawn does.
                    ExecuteEvents.Execute(this.gameObject, ped, ExecuteEvents.pointerDownHandler);
                }
            }
        }

        /// <summary>
        /// OnDismissButton.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnDismissButton(BaseEventData eventData)
        {
            if (this.UIControlTransform.gameObject.activeSelf)
            {
                // Give notifications that we are removing a block
                if (this.matchTarget != null)
                {
                    // Listeners hear the mismatch before the block is rewound away.
                    this.matchTarget.onMismatch.Invoke();
                }

                this.DismissBlock();               
                // With MoveDirection.None every other showing block qualifies, so focus goes to
                // the nearest one, or else to a block button.
                GameObject newObject = GetNextBlock(MoveDirection.None, this.transform);

                if (newObject == null)
                {
                    BlockButtonController bBtn = BlockButtonController.GetNextAvailableBlockButton(false, true);
                    if (bBtn != null)
                    {
                        newObject = bBtn.gameObject;
                    }
                }

                if (newObject != null)
                {
                    EventSystem.current.SetSelectedGameObject(newObject);
                }
            }
        }

        /// <summary>
        /// OnSwapBlock.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        /// <param name="nextBlockButton">The next block button to select.</param>
        public void OnSwapBlock(BaseEventData eventData, GameObject nextBlockButton)
        {
            // Hands the current cell to the next spawned block through the shared spawn position;
            // off-grid positions are not passed on.
            if (this.IsInGrid())
            {
                spawnPosition = this.transform.position;
            }
            
            if (this.currentState == this.blockSelectedState)
            {
                // The outgoing block is destroyed only while selected, and the next button is then
                // confirmed as if pressed.
                this.TryDestroyWithoutSound();
            }
            
            ExecuteEvents.Execute<IConfirmButtonHandler>(
            nextBlockButton,
            eventData,
            (x, y) => { x.OnConfirmButton(eventData); });
        }

        /// <summary>
        /// OnRotate.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        /// <param name="axisData">Axis data.</param>
        public void OnRotateBlock(BaseEventData eventData, float axisData)
        {
            if (this.currentState == this.blockSelectedState)
            {
                // Any positive axis value rotates clockwise; zero or negative values rotate
                // anticlockwise.
                if (axisData > 0)
                {
                    this.RotateBlock(true);
                }
                else
                {
                    this.RotateBlock(false);
                }

                if (this.matchTarget != null)
                {
                    // The rotation match is checked right after the rotation animation starts, not
                    // when it finishes.
                    this.matchTarget.CheckRotation();
                }
            }
        }

        /// <summary>
        /// OnDrop
        /// </summary>
        public void OnDrop(BaseEventData eventData)
        {
            if (this.currentState == this.blockSelectedState)
            {
                // Dropping ends selection only from the selected state; other states ignore drops.
                this.ChangeState(this.blockUnselectedState);
            }
        }

        #region Private Methods

        public void DismissBlock()
        {
            // Dismissing plays the destroy sound and hands the block to RewindPosition; the object
            // must carry that component.
            this.destroyeAudio.PlayRandomClip();
            this.GetComponent<RewindPosition>().Rewind();
        }

        /// <summary>
        /// RotateBlock
        /// </summary>
        /// <param name="clockwise">True to rotate clockwise</param>
        public void RotateBlock(bool clockwise)
        {
            // Every rotation request counts one in analytics before the animation plays.
            this.rotationsAnalytics.Increment(1);

            if (clockwise)
            {
                this.dotweenAnimator.PlayAnimation(this.rotateClockwise);
            }
            else
            {
                this.dotweenAnimator.PlayAnimation(this.rotateAntiClockwise);
            }
        }

        /// <summary>
        /// Is block in grid.
        /// </summary>
        /// <returns>True if the block is within the Grid limits.</returns>
        public bool IsInGrid()
        {
            // Inclusive bounds with a 0.5 margin beyond each edge: x = 9.4 is inside and 9.6 is
            // outside.
            return this.transform.position.x <= GridMaxX + 0.5f && this.transform.position.x >= GridMinX - 0.5f && this.transform.position.y <= GridMaxY + 0.5f && this.transform.position.y >= GridMinY - 0.5f;
        }

        /// <summary>
        /// Gets the next block in the given direction.
        /// </summary>
        /// <param name="direction">The direction to travel</param>
        /// <param name="fromTransform">From the given transform</param>
        /// <returns>The next block in the specified direction</returns>
        public static GameObject GetNextBlock(MoveDirection direction, Transform fromTransform = null)
        {
            GameObject goToReturn = null;
            float positionValue = 0;
            // Without a reference transform only x is compared. Left ends on the rightmost showing
            // block and Right on the leftmost; any other direction keeps the first showing block
            // in registry order.
            if (fromTransform == null)
            {
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (controllers[i].animator.GetBool("Showing") == true)
                    {
                        if (goToReturn == null)
                        {
                            goToReturn = controllers[i].gameObject;
                            positionValue = controllers[i].transform.position.x;
                        }
                        else
                        {
                            if (controllers[i].transform.position.x > positionValue && direction == MoveDirection.Left || controllers[i].transform.position.x < positionValue && direction == MoveDirection.Right)
                            {
                                goToReturn = controllers[i].gameObject;
                                positionValue = controllers[i].transform.position.x;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (controllers[i].animator.GetBool("Showing") == true)
                    {
                        // A candidate must lie more than 0.5 units beyond the reference along the
                        // pressed axis, so blocks in the same row or column are skipped for that
                        // axis; None accepts every block.
                        bool checkDirection = direction == MoveDirection.None || direction == MoveDirection.Up && controllers[i].transform.position.y > fromTransform.position.y + 0.5f || direction == MoveDirection.Down && controllers[i].transform.position.y < fromTransform.position.y - 0.5f || direction == MoveDirection.Left && controllers[i].transform.position.x < fromTransform.position.x - 0.5f || direction == MoveDirection.Right && controllers[i].transform.position.x > fromTransform.position.x + 0.5f;
                        // The reference block itself is excluded, and the nearest remaining block
                        // by squared distance wins; null is returned when none qualifies.
                        if (controllers[i].transform != fromTransform && checkDirection)
                        {
                            if (goToReturn == null)
                            {
                                goToReturn = controllers[i].gameObject;
                                positionValue = (goToReturn.transform.position - fromTransform.position).sqrMagnitude;
                            }
                            else
                            {
                                float newValue = (controllers[i].transform.position - fromTransform.position).sqrMagnitude;

                                if (newValue < positionValue)
                                {
                                    goToReturn = controllers[i].gameObject;
                                    positionValue = newValue;
                                }
                            }
                        }
                    }
                }
            }

            return goToReturn;
        }

        private void CheckIntersectingIfNotSelected()
        {
            // Only non-kinematic bodies are checked, and hints are refreshed after any dismissal
            // the check causes.
            if (!this.rBody.isKinematic)
            {
                this.CheckIntersecting();
                HintsManager.UpdateHintsStatus();
            }
        }

        /// <summary>
        /// IsUnstable.
        /// </summary>
        private bool IsUnstable(Rigidbody2D rBody)
        {
            // Unstable means settled, not dissolved, and either more than the angle threshold from
            // a right angle or off an odd column. For example, z = 95 rounds to 90 (off by 5,
            // fine), z = 30 rounds to 0 (off by 30, unstable), x = 3 gives |1 - 1| = 0 and x = 3.4
            // gives 0.4, which is above 0.1.
            float zAngle = Mathf.Abs(rBody.transform.eulerAngles.z);
            return this.dead == false && this.isSleeping && (Mathf.Abs(Mathf.Round(zAngle / 90) * 90 - zAngle) > this.rotationErrorThreshold || Mathf.Abs(Mathf.Abs(rBody.position.x % 2.0f) - 1) > this.positionErrorThreshold);
        }

        private bool IsStable()
        {
            try
            {
                // Stable requires a non-kinematic, settled body. If the body access throws, the
                // error is logged and the cached sleep flag decides.
                return this.rBody.isKinematic == false && this.isSleeping;
            }
            catch (NullReferenceException exception)
            {
                Debug.LogError(exception.Message);
                return this.isSleeping;
            }
        }

        /// <summary>
        /// Changes the state.
        /// </summary>
        /// <param name="state">State.</param>
        private void ChangeState(BaseBlockState state)
        {
            // Re-entering the current state is ignored, and a hint block never leaves its hint
            // state through this method.
            if (this.currentState != state && this.currentState != this.blockHintState)
            {
                this.currentState.Exit();
                this.currentState = state;
                this.currentState.Enter();
            }
        }

        #endregion

        /// <summary>
        /// The various styles a block can have.
        /// </summary>
        public enum BlockBehaviour
        {
            Mirrored,
            Linked,
            Inverse,
        }
    }
}
