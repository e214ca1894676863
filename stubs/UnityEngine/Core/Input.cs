// Stand-in for UnityEngine.Input (Unity's legacy input manager): keys, buttons, axes, mouse,
// touches and accelerometer, all set by the host through StandIn. A key or button that goes down
// reads as down for exactly the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, G = 103, S = 115, X = 120,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal class Switch
        {
            public readonly HashSet<string> held = new HashSet<string>();
            public HashSet<string> down = new HashSet<string>();
            public HashSet<string> up = new HashSet<string>();
            private HashSet<string> nextDown = new HashSet<string>();
            private HashSet<string> nextUp = new HashSet<string>();

            public void Set(string name, bool pressed)
            {
                if (pressed && held.Add(name)) nextDown.Add(name);
                if (!pressed && held.Remove(name)) nextUp.Add(name);
            }

            public void BeginFrame()
            {
                down = nextDown;
                up = nextUp;
                nextDown = new HashSet<string>();
                nextUp = new HashSet<string>();
            }

            public void EndFrame()
            {
                down.Clear();
                up.Clear();
            }
        }

        internal static readonly Switch keys = new Switch();
        internal static readonly Switch buttons = new Switch();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static DeviceOrientation deviceOrientation { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) { return keys.down.Contains(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return keys.up.Contains(key.ToString()); }
        public static bool GetButton(string buttonName) { return buttons.held.Contains(buttonName); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        internal static void BeginFrame()
        {
            keys.BeginFrame();
            buttons.BeginFrame();
        }

        internal static void EndFrame()
        {
            keys.EndFrame();
            buttons.EndFrame();
        }

        internal static void Reset()
        {
            foreach (string k in keys.held.ToList()) keys.Set(k, false);
            foreach (string b in buttons.held.ToList()) buttons.Set(b, false);
            BeginFrame();
            EndFrame();
            axes.Clear();
            touchList = new List<Touch>();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            deviceOrientation = DeviceOrientation.Unknown;
        }
    }
}
