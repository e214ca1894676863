/*
 * An asset that serves as a key. Each key registers itself by its ID while it is enabled, so it can
 * be looked up from a saved ID through the static keys table. The ID is kept with the asset, so a
 * saved ID finds the same key in a later run; a key without one goes by its instance ID.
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

        [Tooltip("The ID that saved data refers to this key by; 0 uses the instance ID"), SerializeField]
        private int id;

        /// <summary> The ID of this key </summary>
        public int ID
        {
            get
            {
                return id != 0 ? id : GetInstanceID();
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
