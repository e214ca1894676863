// Stand-in for Rewired.Joystick (Rewired input library): a gamepad device whose action values the host sets. An action
// at or past +-0.5 is its positive/negative button; a change at Time.frameCount F reads as down/up during frame F + 1.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Joystick
    {
        internal sealed class Button
        {
            internal bool held;
            internal int downFrame = -5;
            internal float since;

            internal void Set(bool on)
            {
                if (on == held) return;
                held = on;
                if (!on) return;
                downFrame = Time.frameCount;
                since = Time.realtimeSinceStartup;
            }

            internal bool Down
            {
                get { return downFrame == Time.frameCount - 1; }
            }

            internal bool HeldFor(float seconds)
            {
                return held && Time.realtimeSinceStartup - since >= seconds - 1e-5f;
            }
        }

        internal sealed class Action
        {
            internal float value;
            internal readonly Button positive = new Button();
            internal readonly Button negative = new Button();
        }

        private readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();
        internal int lastActive;

        internal Action Get(string action)
        {
            Action a;
            if (!actions.TryGetValue(action, out a)) actions[action] = a = new Action();
            return a;
        }

        /// <summary>The host's side: a button is 1 or 0, a stick or trigger axis -1..1.</summary>
        internal void Set(string action, float value)
        {
            Action a = Get(action);
            a.value = value;
            a.positive.Set(value >= 0.5f);
            a.negative.Set(value <= -0.5f);
            if (value != 0f) lastActive = ++ReInput.activity;
        }
    }
}
