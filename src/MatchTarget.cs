/*
 * Checks whether a placed block lines up with its partner MatchTarget, the other target sharing
 * matchID, and reports the outcome through UnityEvents. StartCheckExactMatch finds the partner and
 * starts a per-frame position check; CheckPosition runs the same test once. With a mouse the
 * object snapped into the DragableSnapping is tested, with a controller this transform itself.
 * Rotation is compared separately against rotationToMatch, and the tutorial hooks rewind the
 * block, hide the target and undo tutorial progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MatchTarget : MonoBehaviour
{
    [SerializeField] private int matchID;
    [SerializeField] private Vector3 rotationToMatch;
    [SerializeField] private bool needExactMatch;
    public Zenrovan.Events.GlobalEvent hideMatchTarget;
    public TutorialData tutorialData;
    public int tutorialID;

    public UnityEvent onMatch;
    public UnityEvent onMismatch;
    public UnityEvent onExactMatch;
    public UnityEvent onNotExactMatch;
    public UnityEvent onMatchRotation;
    public UnityEvent onRotationMismatch;
    public UnityEvent controllerOnExactMatch;
    public UnityEvent controllerOnDeselect;


    /// <summary>
    /// Partner target with the same matchID; it stays null until a partner is found, and while null
    /// both position checks do nothing.
    /// </summary>
    private MatchTarget target;
    private Zenrovan.Control.DragableSnapping dragableSnapping;
    private Zenrovan.BlockController blockController;
    private Coroutine delayCheckRotationRoutine;

    private void Awake()
    {
        dragableSnapping = GetComponent<Zenrovan.Control.DragableSnapping>();
        blockController = GetComponent<Zenrovan.BlockController>();
        if(blockController != null)
        {
            // Registers itself with the block on the same object so the block can reach this
            // target.
            blockController.matchTarget = this;
        }
    }

    public void StartCheckExactMatch()
    {
        MatchTarget[] targets = FindObjectsOfType<MatchTarget>();
        for (int i = 0; i < targets.Length; i++)
        {
            // The partner must differ both by reference and by GameObject name, and the first
            // match wins; target is not cleared first, so a failed search keeps any earlier
            // partner.
            if (targets[i] != this && targets[i].matchID == matchID && targets[i].gameObject.name != this.gameObject.name)
            {
                target = targets[i];
                break;
            }
        }

        // Stopping every coroutine leaves only one CheckExactMatch loop running and also cancels a
        // pending rotation check.
        StopAllCoroutines();
        if (target != null)
        {
            StartCoroutine(CheckExactMatch());
        }
    }

    IEnumerator CheckExactMatch()
    {
        while (true)
        {
            if (target != null)
            {
                Transform t = !CursorController.UsingController ? dragableSnapping.SnappedObject : this.transform;

                // Match rule: x within 0.1; in exact mode y within 0.1 too. Otherwise a partner
                // above 0 accepts t no more than 0.1 below it (partner y 2, t y 5 gives 3 > -0.1,
                // a match), and a partner below 0 accepts t no more than 0.1 above it. A partner
                // at exactly y 0 never matches in that mode.
                if (t != null
                    && Mathf.Abs(target.transform.position.x - t.position.x) < 0.1f 
                    && ((needExactMatch && Mathf.Abs(target.transform.position.y - t.position.y) < 0.1f)
                        || (!needExactMatch && (((target.transform.position.y > 0) && (t.position.y - target.transform.position.y > -0.1f)) || ((target.transform.position.y < 0) && (t.position.y - target.transform.position.y < 0.1f))))))
                {
                    onExactMatch.Invoke();

                    if (CursorController.UsingController)
                    {
                        controllerOnExactMatch.Invoke();
                    }
                }
                else
                {
                    onNotExactMatch.Invoke();
                }
            }

            // The test repeats every frame, so the events fire on every frame, not only when the
            // result changes.
            yield return null;
        }
    }

    public void ShowMatchTarget(int id)
    {
        if (matchID == id)
        {
            this.gameObject.SetActive(true);
        }
    }

    public void HideMatchTarget(int id)
    {
        if (matchID == id)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void CheckPosition()
    {
        CheckPosition(false);
    }

    public void CheckPosition(bool invokeOnMismatch)
    {
        if (target != null)
        {
            Transform t = !CursorController.UsingController ? dragableSnapping.SnappedObject : this.transform;

            if (t != null
                && Mathf.Abs(target.transform.position.x - t.position.x) < 0.1f 
                && ((needExactMatch && Mathf.Abs(target.transform.position.y - t.position.y) < 0.1f)
                    || (!needExactMatch && (((target.transform.position.y > 0) && (t.position.y - target.transform.position.y > -0.1f)) || ((target.transform.position.y < 0) && (t.position.y - target.transform.position.y < 0.1f))))))
            {
                onMatch.Invoke();
            }
            else if (!CursorController.UsingController || invokeOnMismatch)
            {
                onMismatch.Invoke();
            }
        }
    }

    public void TutorialOnRelease()
    {
        if (!CursorController.UsingController)
        {
            RewindPosition r = GetComponent<RewindPosition>();
            if (r != null)
            {
                r.Rewind();
            }

            if (hideMatchTarget != null)
            {
                hideMatchTarget.InvokeGlobal(matchID);
            }

            if (tutorialData != null)
            {
                tutorialData.UndoCompleteTutorial(tutorialID);
            }

            // Needs the BlockController found in Awake; the stop then ends the exact-match loop
            // and any pending rotation check.
            blockController.CancelDeselect();
            StopAllCoroutines();
        }

    }

    public void TutorialOnDeselect()
    {
        // Only at step Prologue1_3 with at least two button controllers does selection move to the
        // second one.
        if (tutorialData.CurrentStep == TutorialData.TutorialStepName.Prologue1_3
            && BlockButtonController.AllControllers.Count >= 2
            && BlockButtonController.AllControllers[1] != null)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(
                BlockButtonController.AllControllers[1].gameObject);
            BlockButtonController.AllControllers[1].EnableDisplayObject();
            controllerOnDeselect.Invoke();
        }
    }

    public void CheckRotation()
    {
        if (delayCheckRotationRoutine != null)
        {
            StopCoroutine(delayCheckRotationRoutine);
        }
        // Each call cancels the pending check, so only the last call within 0.2 seconds reports a
        // result.
        delayCheckRotationRoutine = StartCoroutine(DelayCheckRotation());
    }

    IEnumerator DelayCheckRotation()
    {
        yield return new WaitForSeconds(0.2f);
        // Compares local Euler angles component-wise, so rotationToMatch has to use the 0 to 360
        // range they come in; 0.1 degrees off on one axis gives 0.01 and matches, 0.2 gives 0.04
        // and does not.
        if ((transform.localEulerAngles - rotationToMatch).sqrMagnitude < 0.03f)
        {
            onMatchRotation.Invoke();
        }
        else
        {
            onRotationMismatch.Invoke();
        }
    }

    public void CheckRotationForMismatch()
    {
        // Same threshold as the delayed check, applied at once, and only the mismatch side raises
        // an event.
        if ((transform.localEulerAngles - rotationToMatch).sqrMagnitude >= 0.03f)
        {
            onMismatch.Invoke();
        }
    }

    public void ShowTutorialHint()
    {
        if (HintsManager.Instance != null)
        {
            HintsManager.Instance.ShowConfirm();
        }
    }
}
