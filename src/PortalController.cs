/*
 * Shows one of two mask objects depending on which side of this portal a target lies, optionally
 * after a short delay. Reset hides both masks. CheckSolution hands HintsManager two callbacks that
 * set this object active or inactive according to showIfCorrect.
 */
using System.Collections;
using UnityEngine;

public class PortalController : MonoBehaviour
{
    public bool showIfCorrect;

    public GameObject maskLeft;
    public GameObject maskRight;

    public void Reset()
    {
        maskLeft.SetActive(false);
        maskRight.SetActive(false);
        // Stopping coroutines also cancels a pending delayed enable, so no mask appears after the
        // reset.
        StopAllCoroutines();
    }

    public void EnablePortalMaskBasedOnTargetPosition(Component target)
    {
        var position = target.transform.position;

        // A target at x 2 with the portal at x 5 shows the right mask; an equal or greater x shows
        // the left.
        if (position.x < transform.position.x)
        {
            maskRight.SetActive(true);
        }
        else
        {
            maskLeft.SetActive(true);
        }
    }

    public void EnablePortalMaskBasedOnTargetPositionDelay(Component target)
    {
        StartCoroutine(DelayEnablePortal(target));
    }

    IEnumerator DelayEnablePortal(Component target)
    {
        yield return new WaitForSeconds(showIfCorrect ? 0.2f : 0.2f);
        EnablePortalMaskBasedOnTargetPosition(target);
    }

    public void CheckSolution()
    {
        HintsManager.Instance.PopulateBlockPrefabs();

        HintsManager.Instance.CheckHint(() => { gameObject.SetActive(showIfCorrect); },
            (i, placement) => { gameObject.SetActive(!showIfCorrect); });
    }
}
