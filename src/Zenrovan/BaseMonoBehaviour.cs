/*
 * Base MonoBehaviour with a debug flag and an isDestroying flag that is set once Unity destroys
 * the component.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Mono Behaviour script that houses essential functionality that all others should have </summary>
    public class BaseMonoBehaviour : MonoBehaviour
    {
        [Tooltip("If we should debug this component"), SerializeField]
        protected bool debug = false;
        /// <summary> If we are destroying the affected object </summary>
        protected bool isDestroying = false;

        /// <summary>
        /// Subclasses that override this must call base, or isDestroying stays false.
        /// </summary>
        protected virtual void OnDestroy()
        {
            isDestroying = true;
        }
    }
}
