/*
 * Remembers the player's first visit to the hub. Until a hub with this component has been left
 * once, IsFirstTimeInHub is true: the hub character stands instead of falling out of the portal
 * and the first chapter's portal stays shut. Leaving the hub saves the visit; resetting the game
 * deletes it.
 */
using UnityEngine;

/// <summary> Marks the first visit to the hub done when the hub is left </summary>
public class FirstTimeInHubController : MonoBehaviour
{
    const string FirstTimeInHubPrefsKey = "FirstTimeInHub";

    public static bool IsFirstTimeInHub()
    {
        return GameSaveManager.Instance.GetInt(FirstTimeInHubPrefsKey, 1) == 1;
    }

    public static void DeleteFirstTimeInHub(bool deleteSave = true)
    {
        if (deleteSave)
        {
            GameSaveManager.Instance.DeleteKey(FirstTimeInHubPrefsKey);
        }
    }

    void OnDestroy()
    {
        if (GameSaveManager.Instance != null)
        {
            GameSaveManager.Instance.SetInt(FirstTimeInHubPrefsKey, 0);
        }
    }
}
