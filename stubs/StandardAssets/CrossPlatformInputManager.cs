// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets): virtual axes
// and buttons that on-screen controls set; a name with none registered reads UnityEngine.Input. A button pressed or
// released at Time.frameCount F reads as down/up during frame F + 1.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();
        private static Vector3 virtualMouse;
        private static bool virtualMouseSet;

        public class VirtualAxis
        {
            internal readonly string name;
            internal float value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public void Update(float value)
            {
                this.value = value;
            }

            /// <summary>Unregisters the axis registered under this name.</summary>
            public void Remove()
            {
                axes.Remove(name);
            }
        }

        internal class VirtualButton
        {
            internal bool pressed;
            internal int downFrame = -5;
            internal int upFrame = -5;

            internal void Press()
            {
                if (pressed) return;
                pressed = true;
                downFrame = Time.frameCount;
            }

            internal void Release()
            {
                pressed = false;
                upFrame = Time.frameCount;
            }
        }

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis : null;
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
            else axes.Add(axis.name, axis);
        }

        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.value : Input.GetAxis(name);
        }

        public static float GetAxisRaw(string name)
        {
            return GetAxis(name);
        }

        public static bool GetButton(string name)
        {
            VirtualButton b;
            return buttons.TryGetValue(name, out b) ? b.pressed : Input.GetButton(name);
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton b;
            return buttons.TryGetValue(name, out b) ? b.downFrame == Time.frameCount - 1 : Input.buttons.down.Contains(name);
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton b;
            return buttons.TryGetValue(name, out b) ? b.upFrame == Time.frameCount - 1 : Input.buttons.up.Contains(name);
        }

        public static void SetAxis(string name, float value)
        {
            if (!axes.ContainsKey(name)) axes.Add(name, new VirtualAxis(name));
            axes[name].Update(value);
        }

        public static void SetAxisPositive(string name)
        {
            SetAxis(name, 1f);
        }

        public static void SetAxisNegative(string name)
        {
            SetAxis(name, -1f);
        }

        public static void SetAxisZero(string name)
        {
            SetAxis(name, 0f);
        }

        private static VirtualButton Button(string name)
        {
            if (!buttons.ContainsKey(name)) buttons.Add(name, new VirtualButton());
            return buttons[name];
        }

        public static void SetButtonDown(string name)
        {
            Button(name).Press();
        }

        public static void SetButtonUp(string name)
        {
            Button(name).Release();
        }

        public static Vector3 mousePosition
        {
            get { return virtualMouseSet ? virtualMouse : Input.mousePosition; }
        }

        public static void SetVirtualMousePositionX(float x)
        {
            virtualMouse.x = x;
            virtualMouseSet = true;
        }

        public static void SetVirtualMousePositionY(float y)
        {
            virtualMouse.y = y;
            virtualMouseSet = true;
        }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            virtualMouse = Vector3.zero;
            virtualMouseSet = false;
        }
    }
}
