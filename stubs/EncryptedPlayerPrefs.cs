// Outside script, written from its callers: a value kept as text in PlayerPrefs beside a hash salted
// with `keys`; a missing or tampered value reads back as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    static string HashKey(string key) { return key + "#hash"; }

    static string Hash(string key, string value)
    {
        string salt = keys == null ? string.Empty : string.Join("|", keys);
        byte[] digest = MD5.HashData(Encoding.UTF8.GetBytes(salt + "|" + key + "|" + value));
        return Convert.ToHexString(digest);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.SetString(HashKey(key), Hash(key, value));
    }

    static string Read(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return null;
        string value = PlayerPrefs.GetString(key);
        return PlayerPrefs.GetString(HashKey(key)) == Hash(key, value) ? value : null;
    }

    public static string GetString(string key, string defaultValue = "") { return Read(key) ?? defaultValue; }

    public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetLong(string key, long value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
    }
    public static long GetLong(string key, long defaultValue = 0)
    {
        return long.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out long v) ? v : defaultValue;
    }
    public static float GetFloat(string key, float defaultValue = 0)
    {
        return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
    }
}
