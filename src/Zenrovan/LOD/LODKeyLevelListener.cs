/*
 * A scene component that joins the keyed detail-level table when it wakes, leaves it when
 * destroyed, and relays enter and exit calls to its own UnityEvents.
 */
namespace Zenrovan.LOD
{
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class LODKeyLevelListener : MonoBehaviour
    {
        [Tooltip("The key that is used for this LOD group")]
        [SerializeField]
        public string key = "UniversalLOD";
        [Tooltip("The events to trigger when the level is entered")]
        public UnityEvent onLevelEnter;
        [Tooltip("The events to trigger when the level is exited")]
        public UnityEvent onLevelExit;

        private bool initialized;

        private void Awake()
        {
            // Listeners only receive calls once Awake has run, and only from levels whose key
            // equals this one.
            LODKeyLevel.Register(this);
        }

        private void OnDestroy()
        {
            LODKeyLevel.Deregister(this);
        }

        public void EnterLOD()
        {
            onLevelEnter.Invoke();
        }

        public void ExitLOD()
        {
            onLevelExit.Invoke();
        }
    }
}
