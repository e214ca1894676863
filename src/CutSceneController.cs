/*
 * Turns A, B, X and Y presses on the shared controller into four inspector-assigned UnityEvents
 * while this object is enabled. Start borrows the static CursorController.Controller and tells the
 * cursor singleton a cutscene has started; OnDisable asks it to return to its previous state.
 */
using UnityEngine;
using UnityEngine.Events;

public class CutSceneController : MonoBehaviour
{
    ControllerInput controllerInput;

    public UnityEvent OnButtonA;
    public UnityEvent OnButtonB;
    public UnityEvent OnButtonX;
    public UnityEvent OnButtonY;

    private void Start()
    {
        controllerInput = CursorController.Controller;
        Zenrovan.Singleton<CursorController>.Instance.StartCutscene();
    }

    private void Update()
    {
        // Polls first, then checks the four flags independently, so several events can fire in the
        // same frame.
        if(controllerInput.ReadInput != null)
        {
            controllerInput.ReadInput();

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
        }
        
    }

    private void OnDisable()
    {
        // The singleton may already be gone when the scene unloads, hence the check.
        if(Zenrovan.Singleton<CursorController>.Instance != null)
        {
            Zenrovan.Singleton<CursorController>.Instance.ReturnToPreviousState();
        }
    }
}
