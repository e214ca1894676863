using UnityEngine;
using UnityEngine.EventSystems;

// Script to allow triggering unlocking an achievement
// This is set up as an event trigger either for On Click or On External Click
// External is used for custom events firing

public class AchievementUnlocker : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private string achievementID;   // String reference for the key of the achievement (editor only)

    [SerializeField]
    private int requiredTap = 1;    // Number of taps required to unlock the achievement

    private int originalRequiredTap;    // The source value for required taps

    void Awake()
    {
        originalRequiredTap = requiredTap;
    }

    // Unlock the achievement if we have the requiredTap count.
    // Ignore if this happens on OnClick or OnExtenralClick, assume all taps count 
    public void OnPointerClick(PointerEventData eventData)
    {
        requiredTap--;

        if (requiredTap <= 0)
        {
            UnlockAchievement();
        }
    }

    public void OnExternalClick() 
    {
        OnPointerClick(null);
    }

    public void ResetTapCount()
    {
        requiredTap = originalRequiredTap;
    }

    public void UnlockAchievement()
    {
        Social.ReportProgress(achievementID, 100f, null);
    }
}
