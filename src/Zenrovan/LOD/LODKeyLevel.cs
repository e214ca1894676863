/*
 * A detail level that, besides its own UnityEvents, forwards enter and exit to every listener
 * registered under the same key in a static table shared by all instances.
 */
namespace Zenrovan.LOD
{
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class LODKeyLevel : LODLevel
    {
        /// <summary>
        /// Shared by every level for the lifetime of the app domain; a listener registered twice is
        /// called twice, and a destroyed one leaves it.
        /// </summary>
        private static Dictionary<string, List<LODKeyLevelListener>> keyLODLevels = new Dictionary<string, List<LODKeyLevelListener>>();

        public static void Register(LODKeyLevelListener listener)
        {
            if (!keyLODLevels.ContainsKey(listener.key))
            {
                keyLODLevels.Add(listener.key, new List<LODKeyLevelListener>());
            }
            keyLODLevels[listener.key].Add(listener);
        }

        public static void Deregister(LODKeyLevelListener listener)
        {
            foreach (List<LODKeyLevelListener> listeners in keyLODLevels.Values)
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Replaces the base version, so only the UnityEvent and the keyed listeners are notified
        /// from here.
        /// </summary>
        protected override void EnterLOD()
        {
            active = true;
            onLevelEnter.Invoke();
            if (keyLODLevels.ContainsKey(key))
            {
                for (int i = 0; i < keyLODLevels[key].Count; ++i)
                {
                    keyLODLevels[key][i].EnterLOD();
                }
            }
        }

        protected override void ExitLOD()
        {
            active = false;
            onLevelExit.Invoke();
            if (keyLODLevels.ContainsKey(key))
            {
                for (int i = 0; i < keyLODLevels[key].Count; ++i)
                {
                    keyLODLevels[key][i].ExitLOD();
                }
            }
        }
    }
}
