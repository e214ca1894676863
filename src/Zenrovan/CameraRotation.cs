/*
 * Flips the object 180 degrees about z whenever rotateEvent fires and, if shouldSave is set,
 * toggles a stored 0/1 orientation in PlayerPrefs. Awake applies one flip when the stored value is
 * odd, so a saved orientation is restored at load.
 */
using UnityEngine;
using Zenrovan.Events;
using Zenrovan.SceneUtility;

namespace Zenrovan
{
    public class CameraRotation : MonoBehaviour
    {
        public EventHandlerBasic rotateEvent;
        public SceneControls sceneControls;
        public bool shouldSave;
        public const string ORIENTATION_KEY = "PrefferedOrientation";

        void Awake()
        {
            rotateEvent.Initialize(this);
            rotateEvent.onInvoke += Rotate;
            rotateEvent.onInvoke += Save;
            if(PlayerPrefs.GetInt(ORIENTATION_KEY) % 2 == 1){
                Rotate();
            }
        }

        void OnDestroy()
        {
            rotateEvent.Destroy();
            rotateEvent.onInvoke -= Rotate;
            rotateEvent.onInvoke -= Save;
        }

        private void Rotate()
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, (transform.localEulerAngles.z + 180) % 360);
        }

        private void Save()
        {
            if (shouldSave)
            {
                // Toggles between 0 and 1 rather than counting upward, so the parity test in Awake
                // matches the current orientation.
                PlayerPrefs.SetInt(ORIENTATION_KEY, (PlayerPrefs.GetInt(ORIENTATION_KEY) + 1) % 2);
            }
        }
    }
}
