/*
 * Plays the hub portal's open and close visuals and shows or hides its vine animators. Opening
 * restarts the open particle, hides the small effects and disables the click handler; closing does
 * the reverse with the close particle. Hiding the vines takes two steps: the animators' Open bool
 * is cleared, then their objects are deactivated 3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HubPortalController : MonoBehaviour
{
    public GameObject PortalOpenParticle;
    public GameObject PortalCloseParticle;
    public GameObject PortalSmallEffects;

    public GameObject ClickHandler;

    public Animator[] portalVineAnimators;

    public void OnPortalOpen()
    {
        // Deactivating before activating restarts the object even if it is still active from an
        // earlier open.
        PortalOpenParticle.SetActive(false);
        PortalOpenParticle.SetActive(true);
        PortalSmallEffects.SetActive(false);

        if(ClickHandler != null)
        {
            ClickHandler.SetActive(false);
        }
    }

    public void OnPortalClose()
    {
        PortalCloseParticle.SetActive(false);
        PortalCloseParticle.SetActive(true);
        PortalSmallEffects.SetActive(true);

        if(ClickHandler != null)
        {
            ClickHandler.SetActive(true);
        }
    }

    public void HidePortalVines()
    {
        for (int i = 0; i < portalVineAnimators.Length; i++)
        {
            portalVineAnimators[i].SetBool("Open", false);
        }

        // StopAllCoroutines drops any earlier hide timer, so only the latest one runs.
        StopAllCoroutines();
        StartCoroutine(DelayHidePortalVines());
    }

    IEnumerator DelayHidePortalVines()
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < portalVineAnimators.Length; i++)
        {
            portalVineAnimators[i].gameObject.SetActive(false);
        }
    }

    public void ShowPortalVines()
    {
        // Cancels a pending delayed hide so it cannot deactivate vines that were just shown.
        StopAllCoroutines();
        for (int i = 0; i < portalVineAnimators.Length; i++)
        {
            portalVineAnimators[i].gameObject.SetActive(true);
            portalVineAnimators[i].SetBool("Open", true);
        }
    }
}
