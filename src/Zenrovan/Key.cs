/*
 * An asset that serves as a key. Each key registers itself by its ID while it is enabled, so it can
 * be looked up from a saved ID through the static keys table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Scriptable object used as a key </summary>
    public class Key : ScriptableObject
    {
        [Tooltip("If we should debug this key"), SerializeField]
        protected bool debug;

        /// <summary> Every enabled key by its ID </summary>
        public static Dictionary<int, Key> keys = new Dictionary<int, Key>();

        /// <summary> The ID of this key </summary>
        public int ID
        {
            get
            {
                return GetInstanceID();
            }
        }

        protected virtual void OnEnable()
        {
            keys[ID] = this;
        }

        protected virtual void OnDisable()
        {
            keys.Remove(ID);
        }
    }
}
