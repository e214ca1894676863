/*
 * In Awake, deactivates its own game object when the current scene's chapter number is listed in
 * disableChapters, so it stays hidden in those chapters.
 */
using System.Collections.Generic;
using System.Linq;
using Zenrovan.SceneUtility;
using UnityEngine;

public class ChapterDependentObject : MonoBehaviour
{
    public SceneControls sceneControls;

    public List<int> disableChapters;

    void Awake()
    {
        int currentChapter = sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "Chapter");

        if (disableChapters.Contains(currentChapter))
        {
            gameObject.SetActive(false);
        }

    }
}
