using System;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// Persistent key/value store over PlayerPrefs, under the same keys, so a plain PlayerPrefs read of a
/// key written here agrees. Longs are kept as strings, bools as 1/0, objects as LitJson text.
/// </summary>
public class DataStore
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// "" for a missing key, never null.
    /// </summary>
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty) ?? string.Empty;
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static long GetLong(string key)
    {
        return GetLong(key, 0);
    }

    public static long GetLong(string key, long def)
    {
        long value;
        if (long.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return def;
    }

    public static void SetLong(string key, long value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// default(T) (null) for a missing key or text that does not parse; the error is logged.
    /// </summary>
    public static T GetObject<T>(string key)
    {
        string json = GetString(key);
        if (StringHelper.IsBlank(json))
        {
            return default(T);
        }
        try
        {
            return JsonMapper.ToObject<T>(json);
        }
        catch (Exception ex)
        {
            RaceDebug.LogWarning(ex);
            return default(T);
        }
    }
}
