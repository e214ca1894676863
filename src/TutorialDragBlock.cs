/*
 * Shows a looping drag hint for the tutorial steps listed in its data, reacting to the step-change
 * broadcast. On a matching step it appears at the start transform and follows it for 1.5 seconds.
 * It then tweens to the end position over 3 seconds and restarts from the start each time it
 * completes. Controller input or an unlisted step hides it and kills the tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenrovan;
using DG.Tweening;

public class TutorialDragBlock : MonoBehaviour
{
    [SerializeField] private List<TutorialDragData> tutorialDragData;
    private Tweener tweener;

    [System.Serializable]
    public struct TutorialDragData
    {
        public int tutorialStep;
        public Transform dragStartTransform;
        public Vector3 dragEndPosition;
    }

    public void OnTutorialStepChange(int step)
    {
        if (CursorController.UsingController)
        {
            gameObject.SetActive (false);
            return;
        }

        int index = tutorialDragData.FindIndex(x => x.tutorialStep == step);

        if (index >= 0)
        {
            // If already visible, a new matching step keeps the running loop instead of restarting
            // it.
            if (gameObject.activeSelf) return;

            tweener.Kill();

            StopAllCoroutines();

            TutorialDragData data = tutorialDragData[index];

            // Without a start transform the hint stays hidden for this step.
            if (data.dragStartTransform)
            {
                gameObject.SetActive(true);
                transform.position = tutorialDragData[index].dragStartTransform.position;
                StartCoroutine(DelayTween(index));
            }

            return;
        }

        tweener.Kill();
        gameObject.SetActive(false);
    }

    private IEnumerator DelayTween(int index)
    {
        float endTime = Time.time;
        
        // Follows the start transform every frame during the delay, so the hint stays on it if it
        // moves.
        while (Time.time - endTime < 1.5f)
        {
            transform.position = tutorialDragData[index].dragStartTransform.position;
            yield return null;
        }

        TweenFinger(index);
    }

    private void TweenFinger(int index)
    {
        transform.position = tutorialDragData[index].dragStartTransform.position;

       // Each completion snaps back to the start and tweens again, so the loop runs until the
       // tween is killed.
       tweener = transform.DOMove(tutorialDragData[index].dragEndPosition, 3)
            .OnComplete(() => { TweenFinger(index); });
    }
}
