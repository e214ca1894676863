/*
 * Activates at most one cutscene object on Start, based on the unlocked level: exactly 8 shows the
 * hub reveal, exactly 24 the other one, and any other value leaves both objects as they are.
 */
using UnityEngine;

public class HubCutsceneUIController : MonoBehaviour
{
    const int HubRevealCutsceneUnlockLevel = 8;
    const int ZeeSplitCutsceneUnlockLevel = 24;
    public GameObject hubRevealCutscene;
    public GameObject zeeSplitCutscene;

    private void Start()
    {
        int unlockedLevel = Zenrovan.LevelUnlocker.GetUnlockedLevel();
        if(unlockedLevel == HubRevealCutsceneUnlockLevel)
        {
            hubRevealCutscene.SetActive(true);
        }
        else if(unlockedLevel == ZeeSplitCutsceneUnlockLevel)
        {
            zeeSplitCutscene.SetActive(true);
        }
    }
}
