/*
 * Updates the chapter transition's number, name and icon whenever the context manager reports a
 * context change. The chapter comes from the "Chapter" property of the context's scene data, read
 * through SceneControls.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenrovan.SceneUtility;

namespace Zenrovan.Context
{

    /// <summary>
    /// Transition display for the chapter number
    /// </summary>
    public class TransitionDisplay : MonoBehaviour
    {
        [Tooltip("The context manager for this object")]
        [SerializeField]
        private ContextManager contextManager;

        [SerializeField]
        [Tooltip("The scene controls to read from")]
        private SceneControls sceneControls;

        [Tooltip("The chapter text to set")]
        [SerializeField]
        private Text chapterNumber;
        
        [SerializeField]
        [Tooltip("The chapter text to set")]
        private Text chapterName;

        [Tooltip("The icon to define the chapter")]
        [SerializeField]
        private Image chapterIcon;

        [Tooltip("All of the icons for each level")]
        [SerializeField]
        private Sprite[] icons;
        
        private void Awake()
        {
            contextManager.OnContextChanged += UpdateText;
        }

        private void OnDestroy()
        {
            contextManager.OnContextChanged -= UpdateText;
        }

        private void UpdateText()
        {
            int chapter = sceneControls.GetSceneProperty<int>((SceneData)contextManager.Context, "Chapter");

            // For chapter 3 this writes "Chapter3" and "ChapterName3", then asks each text's
            // LocalizeText component to ReLocalize, so both texts must carry that component.
            chapterNumber.text = "Chapter" + chapter;
            chapterName.text = "ChapterName" + chapter;
            
            chapterNumber.GetComponent<LocalizeText>().ReLocalize();
            chapterName.GetComponent<LocalizeText>().ReLocalize();
            
            // Chapters count from 1, so chapter 3 takes icons[2]; values outside the array clamp
            // to its first or last icon.
            chapterIcon.sprite = icons[Mathf.Clamp(chapter - 1, 0, icons.Length - 1)];
        }
    }
}
