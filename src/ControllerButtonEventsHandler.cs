/*
 * Each frame it reads the shared controller input and fires one UnityEvent for each pressed
 * button. Two optional objects stay active only while their trigger reads exactly 1. Other public
 * methods set or clear the EventSystem selection and toggle objects. The ignore flag blocks
 * setting the selection and toggling, but not clearing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ControllerButtonEventsHandler : MonoBehaviour
{
    private ControllerInput controllerInput;
    private bool ignore;

    public GameObject SyncWithLeftTrigger;
    public GameObject SyncWithRightTrigger;

    public UnityEvent OnButtonA;
    public UnityEvent OnButtonB;
    public UnityEvent OnButtonX;
    public UnityEvent OnButtonY;
    public UnityEvent OnSelect;
    public UnityEvent OnStart;

    private void Start()
    {
        // The controller is fetched once here, and Update uses it without a null check, so it must
        // be set by the time Start runs.
        controllerInput = CursorController.Controller;
    }

    void Update()
    {
        // No event fires until a read delegate is assigned. It is called first, so the checks
        // below follow this frame's read.
        if (controllerInput.ReadInput != null)
        {
            controllerInput.ReadInput();

            // Several events can fire in one frame, and a button that stays true fires its event
            // again on every frame.
            if (controllerInput.buttonA)
            {
                OnButtonA.Invoke();
            }

            if (controllerInput.buttonB)
            {
                OnButtonB.Invoke();
            }

            if (controllerInput.buttonX)
            {
                OnButtonX.Invoke();
            }

            if (controllerInput.buttonY)
            {
                OnButtonY.Invoke();
            }

            if (controllerInput.select)
            {
                OnSelect.Invoke();
            }

            if (controllerInput.start)
            {
                OnStart.Invoke();
            }

            if (SyncWithLeftTrigger)
            {
                // A partly pulled trigger, such as 0.5, counts as released; only a full 1 keeps
                // the object active.
                SyncWithLeftTrigger.SetActive(controllerInput.leftTrigger == 1);
            }

            if (SyncWithRightTrigger)
            {
                SyncWithRightTrigger.SetActive(controllerInput.rightTrigger == 1);
            }
        }
    }

    public void SetSelectedGameObject(GameObject target)
    {
        if (ignore) return;

        EventSystem.current.SetSelectedGameObject(target);
    }

    public void ClearSelectedGameObject()
    {
        // Unlike the other selection and toggle methods, this one runs even while ignore is set.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void ToggleGameObject(GameObject target)
    {
        if (ignore) return;

        target.SetActive(!target.activeSelf);
    }

    public void ToggleIgnore()
    {
        ignore = !ignore;
    }

    public void ToggleIgnore(bool onOff)
    {
        ignore = onOff;
    }
}
