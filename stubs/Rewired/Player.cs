// Stand-in for Rewired.Player (Rewired input library): reads its actions from the joysticks assigned to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class Player
    {
        internal readonly List<Joystick> joysticks = new List<Joystick>();

        public ControllerHelper controllers { get; private set; }

        internal Player()
        {
            controllers = new ControllerHelper(this);
        }

        public sealed class ControllerHelper
        {
            private readonly Player player;

            internal ControllerHelper(Player player)
            {
                this.player = player;
            }

            public int joystickCount
            {
                get { return player.joysticks.Count; }
            }

            public void AddController(Joystick controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                {
                    foreach (Player p in ReInput.playerList.Values) p.joysticks.Remove(controller);
                }
                if (!player.joysticks.Contains(controller)) player.joysticks.Add(controller);
            }
        }

        private bool Any(string action, Func<Joystick.Action, bool> test)
        {
            return joysticks.Any(j => test(j.Get(action)));
        }

        public float GetAxis(string actionName)
        {
            float value = 0f;
            foreach (Joystick j in joysticks)
            {
                float v = j.Get(actionName).value;
                if (Math.Abs(v) > Math.Abs(value)) value = v;
            }
            return value;
        }

        public bool GetButtonDown(string actionName)
        {
            return Any(actionName, a => a.positive.Down);
        }

        public bool GetNegativeButtonDown(string actionName)
        {
            return Any(actionName, a => a.negative.Down);
        }

        public bool GetButtonTimedPress(string actionName, float time)
        {
            return Any(actionName, a => a.positive.HeldFor(time));
        }

        public bool GetNegativeButtonTimedPress(string actionName, float time)
        {
            return Any(actionName, a => a.negative.HeldFor(time));
        }
    }
}
