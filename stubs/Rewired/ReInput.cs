// Stand-in for Rewired.ReInput (Rewired input library): the players (made on first request by id) and the connected
// gamepads, which the host connects and drives through StandIn; no joystick is assigned to a player automatically.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static class ReInput
    {
        internal static readonly Dictionary<int, Player> playerList = new Dictionary<int, Player>();
        internal static readonly List<Joystick> joysticks = new List<Joystick>();
        internal static int activity;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            public Player GetPlayer(int playerId)
            {
                Player p;
                if (!playerList.TryGetValue(playerId, out p)) playerList[playerId] = p = new Player();
                return p;
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            public int joystickCount
            {
                get { return joysticks.Count; }
            }

            public IList<Joystick> Joysticks
            {
                get { return joysticks.AsReadOnly(); }
            }

            /// <summary>The connected joystick that most recently had a non-zero input, or null.</summary>
            public T GetLastActiveController<T>() where T : class
            {
                return joysticks.Where(j => j.lastActive > 0).OrderBy(j => j.lastActive).LastOrDefault() as T;
            }
        }

        /// <summary>The host's side: connecting adds a gamepad, disconnecting removes the last one from the list and its player.</summary>
        internal static void ConnectGamepad(bool connected)
        {
            if (connected)
            {
                joysticks.Add(new Joystick());
                return;
            }
            if (joysticks.Count == 0) return;
            Joystick gone = joysticks[joysticks.Count - 1];
            joysticks.Remove(gone);
            foreach (Player p in playerList.Values) p.joysticks.Remove(gone);
        }

        internal static Joystick Gamepad(int index)
        {
            return joysticks[index];
        }

        internal static void Reset()
        {
            playerList.Clear();
            joysticks.Clear();
            activity = 0;
        }
    }
}
