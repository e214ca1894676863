/*
 * Polls the shared cursor controller's input each frame and raises OnButtonA whenever its A flag
 * reads true after a read. TryStart and OnXboxLogin both raise OnStart.
 */
using UnityEngine;
using UnityEngine.Events;

public class XboxStartController : MonoBehaviour
{
    public UnityEvent OnButtonA;
    public UnityEvent OnStart;
    public GameObject playButton;
    public GameObject AButton;
    public GameObject loadingIcon;
    private GameObject actualButton;
    private ControllerInput controllerInput;

    private void Start()
    {
        this.controllerInput = CursorController.Controller;
    }

    private void Update()
    {
        // ReadInput is a delegate; while it is unassigned, no input is read and OnButtonA cannot
        // fire.
        if (this.controllerInput.ReadInput == null)
            return;
        this.controllerInput.ReadInput();
        if (!this.controllerInput.buttonA)
            return;
        this.OnButtonA.Invoke();
    }

    public void TryStart()
    {
        this.OnStart.Invoke();
    }

    public void OnXboxLogin()
    {
        this.OnStart.Invoke();
    }

    public void OnXboxLoginFail()
    {
        // On a failed login this shows the start button again and hides the loading icon.
        this.actualButton.SetActive(true);
        this.loadingIcon.SetActive(false);
    }
}
