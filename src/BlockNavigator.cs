/*
 * Moves the squirrel on along its path: NextSection disables its collider, fires the Next
 * animation trigger and re-enables the collider one second later, so it takes no collisions during
 * the transition. It also plays a scratch sound and can log a component's name.
 */
using System.Collections;
using System.Collections.Generic;
using Zenrovan.Audio;
using UnityEngine;

public class BlockNavigator : MonoBehaviour
{

    public Animator squirrelAnimator;
    public Collider2D squirrelCollider;
    public AudioPlayer audioPlayer;
    public AudioClip scratchAudio;

    public void NextSection()
    {
        squirrelCollider.enabled = false;
        squirrelAnimator.SetTrigger("Next");
        StartCoroutine(ContinuePath());
    }

    IEnumerator ContinuePath()
    {
        yield return new WaitForSeconds(1.0f);
        squirrelCollider.enabled = true;
    }

    public void SFX_Scratch()
    {
        audioPlayer.PlayLocalAudio(scratchAudio);
    }

    public void DebugX(Component component)
    {
        Debug.Log(component.name);
    }
}
