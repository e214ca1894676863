/*
 * Reports full progress on the good-air achievement once the object's local height reaches
 * heightRequired, then disables itself so the report happens once.
 */
using UnityEngine;

public class BeachBall : MonoBehaviour
{
    [SerializeField]
    private float heightRequired = 20;

    // Update is called once per frame
    void Update()
    {
        if (transform.localPosition.y >= heightRequired)
        {
            Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_GOOD_AIR.ToString(), 100, null);
            this.enabled = false;
        }
    }
}
