/*
 * The player's game settings that several screens read: the "UIOption" setting puts the level
 * buttons on the left side of the screen (UIFlip mirrors the UI for it).
 */
using UnityEngine;

/// <summary> Reads the saved game settings </summary>
public static class GameSettings
{
    const string UIOptionPrefsKey = "UIOption";

    /// <summary> If the level UI is on the left </summary>
    public static bool IsUIOptionLeft
    {
        get { return PlayerPrefs.GetInt(UIOptionPrefsKey, 0) == 1; }
    }
}
