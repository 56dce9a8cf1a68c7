// Replacement for the outside EncryptedPlayerPrefs library: each value is kept in PlayerPrefs
// beside a check made from the value, its key and the keys; a missing value, or one that no longer
// matches its check (an edited save), reads back as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    private static string Check(string key, string value)
    {
        string text = key + "|" + value + "|" + string.Join("|", keys);
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.SetString(key + "_check", Check(key, value));
    }

    public static string GetString(string key, string defaultValue)
    {
        string value = PlayerPrefs.GetString(key, null);
        if (value == null || PlayerPrefs.GetString(key + "_check", string.Empty) != Check(key, value))
        {
            return defaultValue;
        }
        return value;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public static int GetInt(string key, int defaultValue)
    {
        int value;
        return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
    }
}
