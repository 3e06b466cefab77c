using System;
using LitJson;

/// <summary>
/// LitJson shortcuts for data kept as JSON text.
/// </summary>
public static class JsonHelper
{
    public static bool HasKey(JsonData jd, string key)
    {
        return jd != null && jd.IsObject && jd.Keys.Contains(key);
    }

    /// <summary>
    /// Blank or malformed JSON gives default(T), or a new T when isCreate is set; the error is logged.
    /// </summary>
    public static T ParseJson<T>(this string json, bool isCreate) where T : new()
    {
        if (StringHelper.IsBlank(json))
        {
            return isCreate ? new T() : default(T);
        }
        try
        {
            return JsonMapper.ToObject<T>(json);
        }
        catch (Exception ex)
        {
            RaceDebug.LogWarning(ex);
            return isCreate ? new T() : default(T);
        }
    }

    public static string ToJson(this object obj)
    {
        return JsonMapper.ToJson(obj);
    }
}
