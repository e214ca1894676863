// Stand-in for the ZPlayerPrefs plug-in (encrypted PlayerPrefs): plain PlayerPrefs under the same
// keys; no encryption.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>decrypt: whether the stored value is read as encrypted; here nothing is.</summary>
    public static int GetInt(string key, int defaultValue = 0, bool decrypt = true)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
}
