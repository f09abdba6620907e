/*
 * PlayerPrefs reads that fall back to a default when the key is missing. Bools are ints: 1 is
 * true, 0 is false.
 */
using UnityEngine;

public static class Loader
{
    public static bool LoadBool(string key, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        return PlayerPrefs.GetInt(key) != 0;
    }

    public static int LoadInteger(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        return PlayerPrefs.GetInt(key);
    }

    public static float LoadFloat(string key, float defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        return PlayerPrefs.GetFloat(key);
    }

    public static string LoadString(string key, string defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;
        return PlayerPrefs.GetString(key);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
