/*
 * Loops a sign animation: SignA and SignB alternate four times each, all three go dark, then
 * SignOn blinks on three times at half the interval. Update restarts the coroutine whenever
 * CoroutineStarted is false, and the coroutine sets it true at once and false at its end, so only
 * one runs at a time.
 */
using UnityEngine;
using System.Collections;

public class FlashingSign : MonoBehaviour
{
    public Transform SignA;
    public Transform SignB;
    public Transform SignOn;
    private bool CoroutineStarted;
    /// <summary>
    /// Seconds each A/B and dark step lasts; SignOn steps last half of it.
    /// </summary>
    public float Duration = 1f;

    void Start()
    {
        CoroutineStarted = false;
    }

    void Update()
    {
        if (!CoroutineStarted)
        {
            // StartCoroutine runs up to the first yield immediately, so the flag is already true
            // before the next frame checks it.
            StartCoroutine(MyCoroutine());
        }
    }

    private IEnumerator MyCoroutine()
    {
        CoroutineStarted = true;
        SignA.gameObject.SetActive(true);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        // With Duration 1, the eight A/B steps take 8 seconds, the dark pause 1 and the SignOn
        // blinks 2.5, about 11.5 seconds per loop.
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(true);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(true);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(true);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(true);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(true);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(true);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(true);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(true);
        yield return new WaitForSeconds(Duration / 2);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration / 2);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(true);
        yield return new WaitForSeconds(Duration / 2);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        SignOn.gameObject.SetActive(false);
        yield return new WaitForSeconds(Duration / 2);
        SignA.gameObject.SetActive(false);
        SignB.gameObject.SetActive(false);
        // SignOn stays lit until the next loop's first step turns it off and SignA on.
        SignOn.gameObject.SetActive(true);
        yield return new WaitForSeconds(Duration / 2);
        CoroutineStarted = false;
    }
}
