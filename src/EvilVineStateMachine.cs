/*
 * Animator hook that runs on entering its sub-state machine during play: when the current scene's
 * Chapter property is 0 it hides every child renderer, otherwise it sets the integer Level
 * parameter from the scene's LevelNumber.
 */
using Zenrovan.SceneUtility;
using UnityEngine;

[SharedBetweenAnimators]
public class EvilVineStateMachine : StateMachineBehaviour
{
    public SceneControls sceneControls;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        if (!Application.isPlaying)
            return;

        var chapter = sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "Chapter");
        if (chapter == 0)
        {
            foreach (var renderer in animator.GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = false;
            }
        }
        else
        {
            // LevelNumber 13 gives (13-9)%16 = 4, then 4*0.5 = 2. C# remainder keeps the sign, so
            // 5 gives -4 and then Level -2.
            var level = Mathf.FloorToInt(((sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "LevelNumber") - 9) % (16)) * 0.5f);
            animator.SetInteger("Level", level);
        }
    }
}
