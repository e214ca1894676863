/*
 * Selectable buttons that each spawn a block from an inventory slot. Every instance adds itself to
 * a static list in Awake and leaves it in OnDestroy, so list order decides which button is index 1
 * in the tutorial checks. A button counts as empty when its canvas group stops blocking raycasts,
 * which the inventory populated and emptied callbacks toggle. Clicks come from pointer or confirm
 * input, set CursorController.UsingController to match, then pass tutorial gates before
 * deselecting, removing an item and spawning. GetNextAvailableBlockButton walks the list for a
 * non-empty button, starting from the shared index a click records.
 */
using System.Collections.Generic;
using Zenrovan;
using Zenrovan.Collections.InventorySystem;
using Zenrovan.Events;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BlockButtonController : UnityEngine.UI.Selectable, IConfirmButtonHandler
{
    /// <summary>
    /// Index into controllers of the last clicked button, shared by all instances and pulled back
    /// into range when a button is destroyed.
    /// </summary>
    private static int currentIndex = 0;
    private static List<BlockButtonController> controllers = new List<BlockButtonController>();

    public static List<BlockButtonController> AllControllers => controllers;

    [SerializeField] private GlobalEvent deselectAllEvent;
    [SerializeField] private InventoryAccessor inventoryAccessor;
    [SerializeField] private Spawner spawner;
    [SerializeField] private Animator buttonAnimator;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private TutorialData tutorialData;
    [SerializeField] private GameObject buttonDisplayObject;

    public Spawner Spawner => spawner;

    /// <summary>
    /// With startFromCurrentIndex, steps one slot at a time, backward if inverse, wrapping around
    /// the list. The do-while checks the origin slot last: with three buttons, currentIndex 1 and
    /// only button 1 non-empty, it visits 2, 0, then 1 and returns button 1. The moved currentIndex
    /// persists. Without that flag, it scans from either end and leaves currentIndex alone. If
    /// nothing is found, it returns null when asked, otherwise the first button, or null for an
    /// empty list.
    /// </summary>
    public static BlockButtonController GetNextAvailableBlockButton(bool returnNullIfAllEmpty = false, bool startFromCurrentIndex = false, bool inverse = false)
    {
        if (startFromCurrentIndex)
        {
            int originIndex = currentIndex;

            do
            {
                if (inverse)
                {
                    currentIndex--;
                    
                    if (currentIndex < 0)
                    {
                        currentIndex = controllers.Count - 1;
                    }
                }
                else
                {
                    currentIndex++;
                    
                    if (currentIndex >= controllers.Count)
                    {
                        currentIndex = 0;
                    }
                }
                
                if (!controllers[currentIndex].IsEmpty())
                {
                    return controllers[currentIndex];
                }
            } while (currentIndex != originIndex);
        }
        else
        {
            if (inverse)
            {
                for (int i = controllers.Count - 1; i >= 0; i--)
                {
                    if (!controllers[i].IsEmpty())
                    {
                        return controllers[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < controllers.Count; i++)
                {
                    if (!controllers[i].IsEmpty())
                    {
                        return controllers[i];
                    }
                }   
            }
        }

        if (returnNullIfAllEmpty)
        {
            return null;
        }

        if (controllers.Count > 0)
        {
            return controllers[0];
        }

        return null;
    }

    protected override void Awake()
    {
        base.Awake();
        controllers.Add(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        controllers.Remove(this);
        // Removing a button shrinks the list, so the shared index resets to 0 if it now points
        // past the end.
        if (currentIndex >= controllers.Count) currentIndex = 0;
        // Destroying any button sets the tutorial back to Default, which also broadcasts the step
        // change.
        tutorialData.SetTutorialStep(TutorialData.TutorialStepName.Default);
    }

    private float prevRotation;
    
    private void Update()
    {
        // Runs only when the z rotation changed since the last frame.
        if (prevRotation != transform.eulerAngles.z)
        {
            prevRotation = transform.eulerAngles.z;

            RectTransform rectTransform = transform.parent.parent as RectTransform;
            
            // When this button and the grandparent's parent are both under 1 degree (z modulo
            // 360), or both at 1 or more, the grandparent's horizontal anchors become 0.88 to
            // 0.98. When only one is rotated, they become 0.80 to 0.90.
            if ((Mathf.Abs(transform.eulerAngles.z % 360) < 1 && Mathf.Abs(rectTransform.parent.eulerAngles.z % 360) < 1) ||
                (Mathf.Abs(transform.eulerAngles.z % 360) >= 1 && Mathf.Abs(rectTransform.parent.eulerAngles.z % 360) >= 1))
            {
                rectTransform.anchorMax = new Vector2(0.98f, rectTransform.anchorMax.y);
                rectTransform.anchorMin = new Vector2(0.88f, rectTransform.anchorMin.y); 
            }
            else
            {
                rectTransform.anchorMax = new Vector2(0.90f, rectTransform.anchorMax.y);
                rectTransform.anchorMin = new Vector2(0.80f, rectTransform.anchorMin.y); 
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // Pointer input marks the session as not using a controller before the shared click
        // handling.
        CursorController.UsingController = false;
        OnButtonClick();
    }

    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);

        // Left and right move selection to a block from BlockController.GetNextBlock, and nothing
        // happens when no blocks exist. Other directions get only the base Selectable navigation.
        if (eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right)
        {
            if (BlockController.AllBlockControllers.Count > 0)
            {
                // A camera z angle above 150 degrees is treated as a flipped view, so the
                // direction is swapped to match the screen.
                if (Camera.main.transform.localEulerAngles.z > 150)
                {
                    if (eventData.moveDir == MoveDirection.Left)
                    {
                        eventData.moveDir = MoveDirection.Right;
                    }
                    else
                    {
                        eventData.moveDir = MoveDirection.Left;
                    }
                }
            
                EventSystem.current.SetSelectedGameObject(BlockController.GetNextBlock(eventData.moveDir));
            }
        }
    }

    public void OnConfirmButton(BaseEventData eventData)
    {
        // A confirm on an empty button is ignored before the controller flag is touched.
        if (!canvasGroup.blocksRaycasts) return;
        
        CursorController.UsingController = true;
        OnButtonClick();
    }

    private void OnButtonClick()
    {
        // Clicks are ignored while not interactable, a state the parameterless OnMove and OnRewind
        // toggle.
        if (this.IsInteractable())
        {
            if (tutorialData.CurrentStep == TutorialData.TutorialStepName.Prologue1_1 && controllers.IndexOf(this) == 1)
            {
                return;
            }

            // Every button is locked for C1L1_2 and C1L1_6. The second registered button is also
            // locked for C1L1_3, C1L1_4, C7L1_1 and C7L1_2, as it is for Prologue1_1 above.
            if (tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_2 || tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_6
                 ||(tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_3 && controllers.IndexOf(this) == 1) || (tutorialData.CurrentStep == TutorialData.TutorialStepName.C1L1_4 && controllers.IndexOf(this) == 1) ||
                 (tutorialData.CurrentStep == TutorialData.TutorialStepName.C7L1_1 && controllers.IndexOf(this) == 1) || (tutorialData.CurrentStep == TutorialData.TutorialStepName.C7L1_2 && controllers.IndexOf(this) == 1))
            {
                return;
            }
            
            // Records the clicked slot so GetNextAvailableBlockButton can resume from it.
            currentIndex = controllers.IndexOf(this);
        
            // Deselects everything through the global event, then takes one item from the
            // inventory and spawns the block from this button's spawner.
            deselectAllEvent.InvokeGlobal();
            inventoryAccessor.RemoveItem();
            spawner.Spawn();
            HintsManager.Instance.HideHints();
        }
    }

    public void OnInventoryPopulated()
    {
        canvasGroup.blocksRaycasts = true;
    }

    public void OnInventoryEmptied()
    {
        canvasGroup.blocksRaycasts = false;
    }

    public void OnBlockButtonEnter()
    {
        buttonAnimator.SetBool("Showing", true);
    }

    public void OnBlockButtonExit()
    {
        buttonAnimator.SetBool("Showing", false);
    }

    /// <summary>
    /// This parameterless overload is separate from the navigation OnMove above. It only blocks
    /// clicks until OnRewind restores them.
    /// </summary>
    public void OnMove()
    {
        interactable = false;
    }

    public void OnRewind()
    {
        interactable = true;
    }

    /// <summary>
    /// Empty means the inventory callbacks last reported emptied, since populated turns raycasts
    /// back on.
    /// </summary>
    public bool IsEmpty()
    {
        return !canvasGroup.blocksRaycasts;
    }

    /// <summary>
    /// Only the button at list index 1 reacts. Steps 1, 4, 12, 22, 23 and 25 hide its display
    /// object. Step 24 shows it, and step 3 shows it only without a controller, because &amp;&amp;
    /// binds tighter than ||. Any other step leaves the display as it was.
    /// </summary>
    public void OnTutorialStepChange(int step)
    {
        if ((step == 1 && controllers.IndexOf(this) == 1)
            || (step == 4 && controllers.IndexOf(this) == 1)
            || (step == 12 && controllers.IndexOf(this) == 1)
            || (step == 22 && controllers.IndexOf(this) == 1)
            || (step == 23 && controllers.IndexOf(this) == 1)
            || (step == 25 && controllers.IndexOf(this) == 1))
        {
            buttonDisplayObject.SetActive(false);
        }
        else if (step == 24 && controllers.IndexOf(this) == 1 || step == 3 && controllers.IndexOf(this) == 1 && !CursorController.UsingController)
        {
            buttonDisplayObject.SetActive(true);
        }
    }

    public void EnableDisplayObject()
    {
        buttonDisplayObject.SetActive(true);
    }
}
