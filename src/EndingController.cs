/*
 * Plays the ending: after half a second every registered block is frozen and dropped to height
 * zero one after another, then topBlocks and bottomBlocks slide toward -1.1 and 1.1 in shuffled,
 * alternating order. Each landing spawns a particle effect and every third one plays an impact
 * sound, while the "Music Loop" source fades up at the same time.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Zenrovan;
using Zenrovan.Audio;

public class EndingController : MonoBehaviour
{
    public Transform[] topBlocks;
    public Transform[] bottomBlocks;
    public GameObject particlePrefab;
    public AudioPlayer audioPlayer;
    public AudioCollection impactCollection;

    private int audioCount;
    private static System.Random rng = new System.Random();

    public void StartEnding()
    {
        NotificationManager.mLog("StartEnding");
        StartCoroutine(DropBlocks());
        TurnUpWaveVolume();
    }

    IEnumerator DropBlocks()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < BlockController.AllBlockControllers.Count; i++)
        {
            var rigidbodies = BlockController.AllBlockControllers[i].GetComponentsInChildren<Rigidbody2D>();
            for (int j = 0; j < rigidbodies.Length; j++)
            {
                // Gravity off and kinematic so physics does not pull against the tweens moving the
                // blocks.
                rigidbodies[j].gravityScale = 0;
                rigidbodies[j].isKinematic = true;
            }
        }

        for (int i = 0; i < BlockController.AllBlockControllers.Count; i++)
        {
            var blockTransform = BlockController.AllBlockControllers[i].transform;
            var mirrorBlockTransform = BlockController.AllBlockControllers[i].MirroredRenderer.transform;
            if (mirrorBlockTransform.gameObject.activeInHierarchy)
            {
                // Detaching makes its local Y the world Y, so it drops to world height zero rather
                // than relative to its old parent.
                mirrorBlockTransform.parent = null;
                mirrorBlockTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    // The effect's z takes the local y, which is 0 once the tween has finished.
                    SpawnEffect(new Vector3(mirrorBlockTransform.localPosition.x, 0, mirrorBlockTransform.localPosition.y));
                    mirrorBlockTransform.gameObject.SetActive(false);
                });
                // Each drop starts 0.1 seconds after the previous one, so 5 blocks with 5 visible
                // mirrors take about 1 second to start falling.
                yield return new WaitForSeconds(0.1f);
            }

            blockTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
            {
                SpawnEffect(new Vector3(blockTransform.localPosition.x, 0, blockTransform.localPosition.y));
                blockTransform.gameObject.SetActive(false);
            });
            yield return new WaitForSeconds(0.1f);
        }

        // Index lists are shuffled instead of the arrays, leaving topBlocks and bottomBlocks in
        // their Inspector order.
        var shuffledTopBlocks = new List<int>();
        var shuffledBottomBlocks = new List<int>();
        
        for(int i = 0; i < topBlocks.Length; i++)
        {
            shuffledTopBlocks.Add(i);
        }

        for (int i = 0; i < bottomBlocks.Length; i++)
        {
            shuffledBottomBlocks.Add(i);
        }

        Shuffle(shuffledTopBlocks);
        Shuffle(shuffledBottomBlocks);

        int topCount = topBlocks.Length;
        int bottomCount = bottomBlocks.Length;

        // Runs as many times as the longer array; e.g. 3 top and 5 bottom blocks give 5 rounds,
        // the last two moving only bottom blocks.
        for (int i = 0; i < topCount || i < bottomCount; i++)
        {
            if (i < topCount)
            {
                var blockTransform = topBlocks[shuffledTopBlocks[i]];
                float yPos = blockTransform.localPosition.y;
                blockTransform.DOLocalMoveY(-1.1f, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    SpawnEffect(new Vector3(blockTransform.localPosition.x, 0, blockTransform.localPosition.y));
                });
            }

            yield return new WaitForSeconds(0.1f);

            if (i < bottomCount)
            {
                var blockTransform = bottomBlocks[shuffledBottomBlocks[i]];
                float yPos = blockTransform.localPosition.y;
                blockTransform.DOLocalMoveY(1.1f, 0.5f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    SpawnEffect(new Vector3(blockTransform.localPosition.x, 0, blockTransform.localPosition.y));
                });
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SpawnEffect(Vector3 position)
    {
        Instantiate(particlePrefab, position, Quaternion.identity);
        // audioCount throttles sound: the first call plays and sets 2, the next two just count
        // down, so calls 1, 4, 7 and so on play.
        if(audioCount == 0)
        {
            audioCount = 2;
            audioPlayer.PlayRandomLocalAudio(impactCollection);
        }
        else
        {
            --audioCount;
        }
    }

    private void TurnUpWaveVolume()
    {
        GameObject musicLoop = GameObject.Find("Music Loop");
        if (musicLoop != null)
        {
            var musicLoopSource = musicLoop.GetComponent<AudioSource>();
            if (musicLoopSource != null)
            {
                // Fades to volume 0.6 over 5 seconds; nothing happens when the object or its
                // AudioSource is absent.
                musicLoopSource.DOFade(0.6f, 5);
            }
        }
    }

    public void FadeOutWaveVolume()
    {
        GameObject musicLoop = GameObject.Find("Music Loop");
        if (musicLoop != null)
        {
            var musicLoopSource = musicLoop.GetComponent<AudioSource>();
            if (musicLoopSource != null)
            {
                musicLoopSource.DOFade(0, 1);
            }
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: walking n down from the end, each slot swaps with a random
    /// index from 0 to n, so for three items slot 2 swaps with 0–2, then slot 1 with 0–1.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
