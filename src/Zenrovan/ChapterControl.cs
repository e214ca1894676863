/*
 * After a level, levels whose number is not a multiple of 8 load the next scene. Levels 8, 16 and
 * so on give remainder 0 and go to the main menu.
 */
using Zenrovan.SceneUtility;
using UnityEngine;

namespace Zenrovan
{
    public class ChapterControl : MonoBehaviour
    {
        public SceneControls sceneControls;

        public void TryLoadNext()
        {
            if (sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "LevelNumber") % 8 != 0)
            {
                sceneControls.LoadNextScene();
            }
            else
            {
                NotificationManager.mLog("TryLoadNext-MainMenu");
                sceneControls.LoadScene("MainMenu");
            }
        }
    }
}
