/*
 * Asset that starts a level change. It raises the pre-enter event at once and queues the enter and
 * transition events after their own delays. It then loads the named scene from a coroutine once
 * openLevelDelay has passed.
 */
using Zenrovan;
using Zenrovan.Events;
using Zenrovan.SceneUtility;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Object/Level Loader")]
public class LevelLoader : ScriptableObject
{
    public SceneControls sceneControls;
    public GlobalEvent preEnterLevelEvent;
    public GlobalEvent enterLevelEvent;
    public GlobalEvent transitionEvent;
    public float enterDelay;
    public float openLevelDelay;
    public float transitionDelay;

    public void LoadLevel(string name)
    {
        // The coroutine is hosted on the ApplicationManager singleton because a ScriptableObject
        // has no StartCoroutine of its own.
        Singleton<ApplicationManager>.Instance.StartCoroutine(OpenLevel(name));
        preEnterLevelEvent.InvokeGlobal();
        enterLevelEvent.InvokeGlobalAfter(enterDelay);
        transitionEvent.InvokeGlobalAfter(transitionDelay);
    }

    IEnumerator OpenLevel(string name)
    {
        yield return new WaitForSeconds(openLevelDelay);
        sceneControls.LoadScene(name);
    }
}
