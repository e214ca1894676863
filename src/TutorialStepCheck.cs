/*
 * Shows its object only when the broadcast step id is in its list, but with disableOnXBox set,
 * controller input hides it regardless of step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepCheck : MonoBehaviour
{
    [SerializeField] private bool disableOnXBox;
    [SerializeField] private List<int> tutorialStepIDs;

    public void CurrentStep(int id)
    {
        if (CursorController.UsingController && disableOnXBox)
        {
            gameObject.SetActive (false);
        } else if (tutorialStepIDs.Contains(id))
        {
            gameObject.SetActive (true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
