// Stand-in for the ZPlayerPrefs plug-in (encrypted PlayerPrefs): plain PlayerPrefs under the same
// keys; no encryption.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
}
