/*
 * Singleton that captures the screen in a coroutine. It hides registered objects, waits for the
 * end of the frame, reads a rectangle of pixels into a new texture, and can put it on a UI Image
 * as a sprite. It writes the texture as a PNG to the working folder, raises the static
 * OnNewScreenCapture event, then shows the hidden objects again. The working folder is held in a
 * static field backed by PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Zenrovan.Utility
{
    /// <summary>
    /// Handles taking screenshots and saving them to the device
    /// </summary>
    public class ScreenShotManager : Singleton<ScreenShotManager>
    {
        public delegate void NewScreenCapture(Texture2D screenGrab);
        /// <summary>
        /// Static, so subscribers need no reference to the instance; it is raised once per finished
        /// capture with the new texture.
        /// </summary>
        public static event NewScreenCapture OnNewScreenCapture;
        
        private const string WORKING_FOLDER_KEY = "ScreenShotWorkingFolder";
        private const string SCREEN_SHOT_MANAGER = "ScreenShotManager";
        private static string _workingFolderURL;
        /// <summary>
        /// The getter loads the folder from PlayerPrefs the first time it is read, falling back to
        /// persistentDataPath. The setter accepts only an existing directory and saves it;
        /// otherwise it logs and keeps the current folder if that exists, else persistentDataPath.
        /// </summary>
        public static string workingFolderURL { get
            {
                if(string.IsNullOrEmpty(_workingFolderURL))
                {
                    _workingFolderURL = PlayerPrefs.GetString(WORKING_FOLDER_KEY, Application.persistentDataPath);
                }
                return _workingFolderURL;
            }
           set
           {
                if (!System.IO.Directory.Exists(value))
                {
                    // A previous folder that is missing too, or none cached yet, gives way to
                    // persistentDataPath.
                    if (!System.IO.Directory.Exists(_workingFolderURL)) _workingFolderURL = Application.persistentDataPath;
                    Debug.Log("Screenshot working folder " + value + " does not exist, reverting to previous folder " + workingFolderURL);
                    return;
                }
                else
                {
                    _workingFolderURL = value;
                    PlayerPrefs.SetString(WORKING_FOLDER_KEY, _workingFolderURL);
                }
           }
        }

        List<GameObject> hideObjects = new List<GameObject>();
        void Awake()
        {
            base.Awake();
            // Runs the stored folder through the setter, so the directory check and its log apply
            // at startup.
            workingFolderURL = PlayerPrefs.GetString(WORKING_FOLDER_KEY, Application.persistentDataPath);
        }

        /// <summary>
        /// Returns the bounds of a recttransform in screen space
        /// </summary>
        public static Rect RectTransformToScreenBounds(RectTransform rectTransform)
        {  
            // Uses only the anchors and offsets against the full screen size. Example: anchors
            // from 0 to 1, offsetMin (10,20) and offsetMax (-10,-20) on an 800x600 screen give x
            // 10, y 20, width 780, height 560.
            float x = (rectTransform.anchorMin.x * Screen.width) + rectTransform.offsetMin.x;
            float y = (rectTransform.anchorMin.y * Screen.height) + rectTransform.offsetMin.y;     
            float width = rectTransform.anchorMax.x * Screen.width + rectTransform.offsetMax.x - x;
            float height = rectTransform.anchorMax.y * Screen.height + rectTransform.offsetMax.y - y;
            return new Rect(x,y,width,height);
        }

        /// <summary>
        /// Takes a screenshot of the game and returns it as a texture2d
        /// </summary>
        public void TakeScreenShot()
        {
            Rect bounds = new Rect(0, 0, Screen.width, Screen.height);
            StartCoroutine(GetScreenShot(bounds));
        }

        /// <summary>
        /// Takes a screenshot of the game and applies it to the passed in image
        /// </summary>
        public void TakeScreenShot(string name = null, Image image = null, Rect? bounds = null)
        {
            if(bounds == null)
            {
                bounds = new Rect(0, 0, Screen.width, Screen.height);
            }
            // A call with no arguments binds to the parameterless overload above, because C#
            // prefers a method that needs no omitted optional parameters; that overload captures
            // the full screen without showing or saving the result.
            StartCoroutine(GetScreenShot((Rect)bounds, image, name));
        }

        public void AddHiddenObject(GameObject obj)
        {
            hideObjects.Add(obj);
        }

        void HideObjects()
        {
            for(int i = 0; i < hideObjects.Count; i++)
            {
                if (hideObjects[i] != null)
                {
                    hideObjects[i].SetActive(false);
                }
                else
                {
                    // Destroyed entries are removed during the loop; stepping i back re-checks the
                    // element that moved into the freed slot.
                    hideObjects.Remove(hideObjects[i]);
                    i--;
                }
            }
        }

        void ShowObjects()
        {
            for(int i = 0; i < hideObjects.Count; i++)
            {
                if (hideObjects[i] != null)
                {
                    hideObjects[i].SetActive(true);
                }
                else
                {
                    hideObjects.Remove(hideObjects[i]);
                    i--;
                }
            }
        }

        IEnumerator GetScreenShot(Rect bounds, Image image = null, string name = null)
        {
            HideObjects();
            // Waiting for the end of the frame means ReadPixels reads a fully rendered frame, one
            // already drawn without the hidden objects.
            yield return new WaitForEndOfFrame();      
            // The bounds are cut down to whole pixels. The texture has no alpha channel and does
            // have mipmaps, and ReadPixels fills it from its bottom-left corner.
            Texture2D screenGrab = new Texture2D((int)bounds.width, (int)bounds.height, TextureFormat.RGB24, true);
            screenGrab.ReadPixels(bounds, 0, 0);
            screenGrab.Apply();
            if (image != null)
            {
                // The sprite covers the whole texture and has its pivot at the centre.
                image.sprite = Sprite.Create(screenGrab, new Rect(0, 0, screenGrab.width, screenGrab.height), centerPivot);
            }
            
            if(!string.IsNullOrEmpty(name))
            {
                byte[] bytes = screenGrab.EncodeToPNG();
                // The path is the folder, a forward slash, the name and .png; the log message
                // below leaves out the extension.
                System.IO.File.WriteAllBytes(workingFolderURL + "/" + name + ".png", bytes); //Save to external location
                print("New screen shot saved to file " + workingFolderURL + "/" + name);
            }

            // An event with no subscribers is null, hence the check.
            if (OnNewScreenCapture != null)
            {
                OnNewScreenCapture(screenGrab);
            }
            // A shot that no image or subscriber took is not kept.
            else if (image == null)
            {
                Destroy(screenGrab);
            }
            // Objects come back only after the subscribers have run, so handlers still see them
            // hidden.
            ShowObjects();
        }

        /// <summary>
        /// Declared as a Vector3 but set from a Vector2 and passed to Sprite.Create as a Vector2;
        /// the implicit conversions keep (0.5, 0.5).
        /// </summary>
        static Vector3 centerPivot = new Vector2(0.5f, 0.5f);
    }
}
