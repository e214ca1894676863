/*
 * Hides this object one second after start, then on StartVineAnimations shows it with its
 * particles and fires each vine animator's Start trigger 0.05 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class EndChapterVineController : MonoBehaviour
{
    public Animator[] vineAnimators;
    public GameObject[] particles;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    public void StartVineAnimations()
    {
        NotificationManager.mLog("EndChapterVineController");
        // Must come before StartCoroutine, which cannot run on an inactive object.
        gameObject.SetActive(true);
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].SetActive(true);
        }
        StartCoroutine(StartVineAnimationsWithDelay());
    }

    IEnumerator StartVineAnimationsWithDelay()
    {
        for (int i = 0; i < vineAnimators.Length; i++)
        {
            vineAnimators[i].SetTrigger("Start");
            yield return new WaitForSeconds(0.05f);
        }
    }
}
