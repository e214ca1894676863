/*
 * Tweens this object with DOTween back to targetTransform, raising onStart at the end of the frame
 * and onComplete when the move ends. When the object has a BlockController, Start sets the target
 * to the button controller whose spawner uses the block's prefab.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class RewindPosition : MonoBehaviour
{
    public Transform targetTransform;
    public bool useInitialPosition = false;
    public float duration;
    public Ease ease;
    public UnityEvent onStart;
    public UnityEvent onComplete;

    private bool rewinding = false;

    private void Start()
    {
        Zenrovan.BlockController controller = GetComponent<Zenrovan.BlockController>();

        if (controller != null)
        {
            GameObject prefab = controller.PrefabConnection.Prefab;
            for (int i = 0; i < BlockButtonController.AllControllers.Count; i++)
            {
                if (BlockButtonController.AllControllers[i] != null
                    && BlockButtonController.AllControllers[i].Spawner.Prefab == prefab)
                {
                    // No break, so if several controllers share the prefab the last one wins.
                    targetTransform = BlockButtonController.AllControllers[i].transform;
                }
            }
        }
    }

    public void Rewind()
    {
        // rewinding is never reset, so each component rewinds at most once; without a target
        // nothing happens.
        if (rewinding || targetTransform == null)
        {
            return;
        }

        rewinding = true;

        StartCoroutine(DelayedOnStart());

        transform.DOMove(targetTransform.position, duration).SetEase(ease).OnComplete(() =>
        {
            onComplete.Invoke();
        });
    }

    IEnumerator DelayedOnStart()
    {
        // Waiting until end of frame raises onStart after the tween has been created.
        yield return new WaitForEndOfFrame();
        onStart.Invoke();
    }
}
