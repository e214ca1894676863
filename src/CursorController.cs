/*
 * Which input the player uses: the pointer, or a gamepad read through ControllerInput. Each frame
 * the gamepad is read; its buttons reach the selected object as the game's own events (confirm,
 * dismiss, rotate, swap, drop, show hint, start move) and its pad and left stick as moves. A
 * cutscene reads the gamepad itself, and the store takes only confirm, dismiss and moves; both
 * are input modes on a stack, and leaving one returns to the mode before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenrovan;

public class CursorController : Singleton<CursorController>
{
    private enum InputMode
    {
        Game,
        Cutscene,
        IAP,
    }

    [SerializeField, Tooltip("If start move and show hint swap their buttons")]
    private bool alternativeControl;

    private readonly Stack<InputMode> modes = new Stack<InputMode>();

    /// <summary> If the player plays with a gamepad rather than the pointer </summary>
    public static bool UsingController { get; set; }

    /// <summary> The gamepad's state, read each frame </summary>
    public static ControllerInput Controller { get; } = new ControllerInput();

    public bool AlternativeControl
    {
        get { return alternativeControl; }
    }

    private InputMode Mode
    {
        get { return modes.Count > 0 ? modes.Peek() : InputMode.Game; }
    }

    protected override void Awake()
    {
        base.Awake();
        Controller.InitializeRewired();
        Controller.ReadInput = Controller.ReadRewiredInput;
    }

    private void Update()
    {
        Controller.ReadInput();
        if (Controller.HasInput())
        {
            UsingController = true;
        }

        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        if (Mode == InputMode.Cutscene || selected == null)
        {
            return;
        }

        BaseEventData data = new BaseEventData(EventSystem.current);
        if (Controller.buttonA)
        {
            ExecuteEvents.Execute<IConfirmButtonHandler>(selected, data, (handler, eventData) => handler.OnConfirmButton(eventData));
        }
        if (Controller.buttonB)
        {
            ExecuteEvents.Execute<IDismissButtonHandler>(selected, data, (handler, eventData) => handler.OnDismissButton(eventData));
        }

        MoveDirection direction = Controller.up || Controller.leftStickUp ? MoveDirection.Up
            : Controller.down || Controller.leftStickDown ? MoveDirection.Down
            : Controller.left || Controller.leftStickLeft ? MoveDirection.Left
            : Controller.right || Controller.leftStickRight ? MoveDirection.Right : MoveDirection.None;
        if (direction != MoveDirection.None)
        {
            ExecuteEvents.Execute(selected, new AxisEventData(EventSystem.current) { moveDir = direction }, ExecuteEvents.moveHandler);
        }

        if (Mode == InputMode.IAP)
        {
            return;
        }

        if (Controller.leftShoulderPad || Controller.rightShoulderPad)
        {
            float axis = Controller.rightShoulderPad ? 1 : -1;
            ExecuteEvents.Execute<IRotateBlockHandler>(selected, data, (handler, eventData) => handler.OnRotateBlock(eventData, axis));
        }
        BlockButtonController next = Controller.buttonX && BlockButtonController.AllControllers.Count > 0 ? BlockButtonController.GetNextAvailableBlockButton(true, true) : null;
        if (next != null)
        {
            ExecuteEvents.Execute<ISwapBlockHandler>(selected, data, (handler, eventData) => handler.OnSwapBlock(eventData, next.gameObject));
        }
        if (Controller.rightStick)
        {
            ExecuteEvents.Execute<IDropHandler>(selected, data, (handler, eventData) => handler.OnDrop(eventData));
        }
        if (alternativeControl ? Controller.start : Controller.buttonY)
        {
            ExecuteEvents.Execute<IShowHintHandler>(selected, data, (handler, eventData) => handler.OnShowHint(eventData));
        }
        if (alternativeControl ? Controller.buttonY : Controller.start)
        {
            ExecuteEvents.Execute<IStartMoveButtonHandler>(selected, data, (handler, eventData) => handler.OnStartMoveButton(eventData));
        }
    }

    /// <summary> A cutscene reads the gamepad itself until ReturnToPreviousState </summary>
    public void StartCutscene()
    {
        modes.Push(InputMode.Cutscene);
    }

    public void ReturnToPreviousState()
    {
        if (modes.Count > 0)
        {
            modes.Pop();
        }
    }

    /// <summary> The store's menus take only confirm, dismiss and moves until ExitIAP </summary>
    public void EnterIAP()
    {
        if (Mode != InputMode.IAP)
        {
            modes.Push(InputMode.IAP);
        }
    }

    public void ExitIAP()
    {
        if (Mode == InputMode.IAP)
        {
            modes.Pop();
        }
    }
}
