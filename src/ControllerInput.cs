/*
 * Holds one frame of gamepad state in public fields that game code reads after calling one of the
 * Read methods, usually through the ReadInput delegate. The Rewired path needs InitializeRewired
 * first, to bind a Rewired player by playerId. ReadRewiredInput then refreshes its fields from
 * named actions. The other three readers poll Unity's legacy Input with fixed joystick button
 * codes and input-manager axis names for particular pads. Face, shoulder, stick-click, start and
 * select flags come from press-down queries, so they are true only on the frame of the press;
 * HasInput reports whether anything was pressed or deflected.
 */
using UnityEngine;
using Rewired;
using Zenrovan;

public class ControllerInput
{
    /// <summary>
    /// Per-frame read routine chosen by whoever sets up this object; CutSceneController calls it
    /// only when it is non-null, so leaving it null turns polling off there.
    /// </summary>
    public System.Action ReadInput;
    public float leftStickX;
    public float leftStickY;
    public float rightStickX;
    public float rightStickY;
    public bool leftStickUp;
    public bool leftStickDown;
    public bool leftStickLeft;
    public bool leftStickRight;
    public bool leftStick;
    public bool rightStick;
    public bool buttonX;
    public bool buttonY;
    public bool buttonA;
    public bool buttonB;
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public float leftTrigger;
    public float rightTrigger;
    public bool leftShoulderPad;
    public bool rightShoulderPad;
    public bool select;
    public bool start;
    /// <summary>
    /// Rewired player index looked up in InitializeRewired, so set it before that call.
    /// </summary>
    public int playerId;
    /// <summary>
    /// Hold time in seconds passed to Rewired's timed-press queries, so directional flags can also
    /// report true for a held direction and not only on the press frame.
    /// </summary>
    float longPressTime = 0.3f;

    /// <summary>
    /// Assigned only by InitializeRewired; ReadRewiredInput dereferences it without a check, so
    /// InitializeRewired must run first.
    /// </summary>
    Player player;

    public bool HasInput()
    {
        // True for any button flag or any nonzero axis or trigger. The leftStickUp/Down/Left/Right
        // flags are not tested, but their source axes are, so a stick deflection still counts.
        // Example: leftStickX = 0.01 alone makes this true.
        if(buttonA || buttonB || buttonX || buttonY || leftStick || rightStick || leftShoulderPad  || rightShoulderPad || start  || select  || up  || down  || left  || right || leftStickX != 0 || leftStickY != 0 || rightStickX != 0 || rightStickY != 0 || leftTrigger != 0 || rightTrigger != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void InitializeRewired()
    {
        player = Rewired.ReInput.players.GetPlayer(playerId);

        // Binds a joystick only when the choice is unambiguous: this player has none and exactly
        // one is connected. With two or more connected, nothing is assigned here and the fallback
        // in ReadRewiredInput takes over.
        if(player.controllers.joystickCount == 0 && Rewired.ReInput.controllers.joystickCount == 1)
        {
            player.controllers.AddController(Rewired.ReInput.controllers.Joysticks[0], true);
        }
    }

    public void ReadRewiredInput()
    {
        // Until a joystick is bound, each read tries to adopt the most recently used one; if none
        // has been used yet, the reads below run without one.
        if(player.controllers.joystickCount == 0)
        {
            Joystick lastController = ReInput.controllers.GetLastActiveController<Joystick>();
            if(lastController != null)
            {
                player.controllers.AddController(lastController, true);
            }
        }

        buttonA = player.GetButtonDown("ButtonA");
        buttonB = player.GetButtonDown("ButtonB");
        buttonX = player.GetButtonDown("ButtonX");
        buttonY = player.GetButtonDown("ButtonY");
        leftStick = player.GetButtonDown("LeftStick");
        rightStick = player.GetButtonDown("RightStick");
        leftStickX = player.GetAxis("LeftStickX");
        leftStickY = player.GetAxis("LeftStickY");
        rightStickX = player.GetAxis("RightStickX");
        rightStickY = player.GetAxis("RightStickY");
        // Stick directions are read as buttons on the axis actions: the positive side through
        // GetButton* and the negative side through GetNegativeButton*, so positive Y is up and
        // negative X is left. Each flag is true on the press frame or through the timed press
        // after longPressTime.
        leftStickUp = player.GetButtonDown("LeftStickY") || player.GetButtonTimedPress("LeftStickY", longPressTime);
        leftStickDown = player.GetNegativeButtonDown("LeftStickY") || player.GetNegativeButtonTimedPress("LeftStickY", longPressTime);
        leftStickLeft = player.GetNegativeButtonDown("LeftStickX") || player.GetNegativeButtonTimedPress("LeftStickX", longPressTime);
        leftStickRight = player.GetButtonDown("LeftStickX") || player.GetButtonTimedPress("LeftStickX", longPressTime);
        leftShoulderPad = player.GetButtonDown("LeftShoulderPad");
        rightShoulderPad = player.GetButtonDown("RightShoulderPad");
        // Triggers are reduced to 1 or 0 here, while the legacy reader that uses axes 9 and 10
        // stores analog values, so on this path only 1 is ever seen.
        leftTrigger = (player.GetButtonDown("LeftTrigger") || player.GetButtonTimedPress("LeftTrigger", longPressTime)) ? 1 : 0;
        rightTrigger = (player.GetButtonDown("RightTrigger") || player.GetButtonTimedPress("RightTrigger", longPressTime)) ? 1 : 0;
        start = player.GetButtonDown("Start");
        select = player.GetButtonDown("Select");
        // D-pad flags use the same press-or-timed-press rule as the stick directions.
        up = player.GetButtonDown("Up") || player.GetButtonTimedPress("Up", longPressTime);
        down = player.GetButtonDown("Down") || player.GetButtonTimedPress("Down", longPressTime);
        left = player.GetButtonDown("Left") || player.GetButtonTimedPress("Left", longPressTime);
        right = player.GetButtonDown("Right") || player.GetButtonTimedPress("Right", longPressTime);
    }
    
    public void Vibrate(float duration)
    {
    }
    
    /// <summary>
    /// GetAxis throws if an axis name such as "Axis 6" is missing from the project's input manager.
    /// Triggers and the leftStickUp/Down/Left/Right flags are not written here, so they keep their
    /// previous values.
    /// </summary>
    public void ReadNvidiaShieldInput()
    {
        buttonA = Input.GetKeyDown(KeyCode.JoystickButton9);
        buttonB = Input.GetKeyDown(KeyCode.JoystickButton8);
        buttonX = Input.GetKeyDown(KeyCode.JoystickButton7);
        buttonY = Input.GetKeyDown(KeyCode.JoystickButton6);
        leftStick = Input.GetKeyDown(KeyCode.JoystickButton3);
        rightStick = Input.GetKeyDown(KeyCode.JoystickButton2);
        leftStickX = Input.GetAxis("Axis 1");
        leftStickY = Input.GetAxis("Axis 2");
        rightStickX = Input.GetAxis("Axis 3");
        rightStickY = Input.GetAxis("Axis 4");
        leftShoulderPad = Input.GetKeyDown(KeyCode.JoystickButton5);
        rightShoulderPad = Input.GetKeyDown(KeyCode.JoystickButton4);
        start = Input.GetKeyDown(KeyCode.JoystickButton0);
        select = Input.GetKeyDown(KeyCode.JoystickButton11);
        // The d-pad comes from a hat axis, so these four flags are true on every frame the pad is
        // held, unlike the press-down button flags.
        up = Input.GetAxis("Axis 6") > 0;
        down = Input.GetAxis("Axis 6") < 0;
        left = Input.GetAxis("Axis 5") < 0;
        right = Input.GetAxis("Axis 5") > 0;
    }

    /// <summary>
    /// Same shape as the previous reader but with a different button layout, the right stick on
    /// axes 4 and 5, and analog triggers on axes 9 and 10. The stick direction flags are still left
    /// untouched.
    /// </summary>
    public void ReadXBoxInput()
    {
        buttonA = Input.GetKeyDown(KeyCode.JoystickButton0);
        buttonB = Input.GetKeyDown(KeyCode.JoystickButton1);
        buttonX = Input.GetKeyDown(KeyCode.JoystickButton2);
        buttonY = Input.GetKeyDown(KeyCode.JoystickButton3);
        leftStick = Input.GetKeyDown(KeyCode.JoystickButton8);
        rightStick = Input.GetKeyDown(KeyCode.JoystickButton9);
        leftStickX = Input.GetAxis("Axis 1");
        leftStickY = Input.GetAxis("Axis 2");
        rightStickX = Input.GetAxis("Axis 4");
        rightStickY = Input.GetAxis("Axis 5");
        leftShoulderPad = Input.GetKeyDown(KeyCode.JoystickButton4);
        rightShoulderPad =  Input.GetKeyDown(KeyCode.JoystickButton5);
        leftTrigger = Input.GetAxis("Axis 9");
        rightTrigger = Input.GetAxis("Axis 10");
        start = Input.GetKeyDown(KeyCode.JoystickButton7);
        select = Input.GetKeyDown(KeyCode.JoystickButton6);
        up = Input.GetAxis("Axis 7") > 0;
        down = Input.GetAxis("Axis 7") < 0;
        left = Input.GetAxis("Axis 6") < 0;
        right = Input.GetAxis("Axis 6") > 0;
    }

    /// <summary>
    /// Uses the same axes as the first legacy reader with a different button mapping. Triggers and
    /// stick direction flags are not updated.
    /// </summary>
    public void ReadRazerInput()
    {
        buttonA = Input.GetKeyDown(KeyCode.JoystickButton0);
        buttonB = Input.GetKeyDown(KeyCode.JoystickButton1);
        buttonX = Input.GetKeyDown(KeyCode.JoystickButton2);
        buttonY = Input.GetKeyDown(KeyCode.JoystickButton3);
        leftStick = Input.GetKeyDown(KeyCode.JoystickButton8);
        rightStick = Input.GetKeyDown(KeyCode.JoystickButton9);
        leftStickX = Input.GetAxis("Axis 1");
        leftStickY = Input.GetAxis("Axis 2");
        rightStickX = Input.GetAxis("Axis 3");
        rightStickY = Input.GetAxis("Axis 4");
        leftShoulderPad = Input.GetKeyDown(KeyCode.JoystickButton4);
        rightShoulderPad = Input.GetKeyDown(KeyCode.JoystickButton5);
        start = Input.GetKeyDown(KeyCode.JoystickButton7);
        select = Input.GetKeyDown(KeyCode.JoystickButton12);
        up = Input.GetAxis("Axis 6") > 0;
        down = Input.GetAxis("Axis 6") < 0;
        left = Input.GetAxis("Axis 5") < 0;
        right = Input.GetAxis("Axis 5") > 0;
    }
}
