/*
 * Shows one of two transition objects for the level in the current context, resetting its
 * DeviceOrientationUIFlip and triggering its "Show" animation.
 */
using UnityEngine;
using Zenrovan.Context;
using Zenrovan.SceneUtility;

namespace Zenrovan
{
    public class TransitionController : MonoBehaviour
    {
	public SceneControls sceneControls;
	public ContextManager contextManager;
	
	public GameObject chapterTransition;
	public GameObject loadTransition;

	public void Show()
	{
	    int levelNumber = sceneControls.GetSceneProperty<int>((SceneData)contextManager.Context, "LevelNumber");
	    GameObject loader = null;
	    // Levels 1, 9, 17 and so on get chapterTransition; every other level gets loadTransition,
	    // including 0, since -1 % 8 is -1.
	    if ((levelNumber - 1) % 8 == 0)
	    {
		loader = chapterTransition;
	    }
	    else
	    {
		loader = loadTransition;
	    }

	    loader.SetActive(true);

	    loader.GetComponent<DeviceOrientationUIFlip>().Reset();
	    loader.GetComponent<Animator>().SetTrigger("Show");
	}
    }
}
