/*
 * Asks the ScreenShotManager singleton to capture the screen into imageToApply and save it under a
 * given name, then raises onPictureTaken when the manager's capture event arrives.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace Zenrovan.Utility
{
    /// <summary>
    /// Helper for screenshots
    /// </summary>
    public class ScreenShotCapture : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The image to apply the camera capture to")]
        private Image imageToApply;
        [SerializeField]
        [Tooltip("Mehods to invoke when a new picture is taken")]
        private UnityEvent onPictureTaken;
        [SerializeField]
        [Tooltip("If the captured image should be timestamped")]
        private bool timeStamp = true;
        [SerializeField]
        [Tooltip("The time stamp format to apply")]
        private string timeStampFormat = "ssmmhhddmmyyyy";
        
        /// <summary>
        /// Take a new picture of the game
        /// </summary>
        public void TakePicture(string imageName)
        {
            // The formatted time is appended straight after imageName with no separator; with
            // timeStamp off, the name is used as it is.
            string date = !timeStamp ? string.Empty : System.DateTime.Now.ToString(timeStampFormat);
            // Subscribes just before the request and unsubscribes in PictureTaken, so each request
            // handles one event. Because the event is static, it is raised for any capture the
            // manager finishes, including ones started elsewhere.
            ScreenShotManager.OnNewScreenCapture += PictureTaken;
            ScreenShotManager.Instance.TakeScreenShot(imageName + date, imageToApply);
        }

        /// <summary>
        /// Invoked when the new image is captured
        /// </summary>
        /// <param name="newPicture"></param>
        void PictureTaken(Texture2D newPicture)
        {
            ScreenShotManager.OnNewScreenCapture -= PictureTaken;
            onPictureTaken.Invoke();
        }
    }
}
