// Stand-in for the encrypted-prefs plugin (SecurePlayerPrefs, ZPlayerPrefs): values go to PlayerPrefs under
// keys of their own, apart from the plain ones, with no encryption.
using UnityEngine;

public static class SecurePlayerPrefs
{
    private const string Prefix = "Secure.";

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(Prefix + key, value);
    public static int GetInt(string key) => PlayerPrefs.GetInt(Prefix + key);
    public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(Prefix + key, defaultValue);
    public static void SetString(string key, string value) => PlayerPrefs.SetString(Prefix + key, value);
    public static string GetString(string key) => PlayerPrefs.GetString(Prefix + key);
    public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(Prefix + key, defaultValue);
}

public static class ZPlayerPrefs
{
    public static void Save() => PlayerPrefs.Save();
}
