/*
 * Loads JSON or plain text from Resources/TextAssets and looks up localized strings. Each method
 * logs a warning and returns default(T), null or an empty string instead of throwing when loading,
 * parsing or formatting fails.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// Read textAsset.
/// </summary>
public class TextAssetRead
{
    static readonly string ResourcesPath = "TextAssets/";

    public static T ReadJsonText<T>(string name)
    {
        try
        {
            // A missing asset makes Resources.Load return null, and the .text access throws into
            // the catch below.
            string json = Resources.Load<TextAsset>(ResourcesPath + name).text;

            return JsonMapper.ToObject<T>(json);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(string.Format("Read [{0}] TextAsset Error!{1}", ResourcesPath + name, e.Message));
        }

        return default(T);
    }

    public static JsonData ReadJsonDataText(string name)
    {
        try
        {
            string json = Resources.Load<TextAsset>(ResourcesPath + name).text;

            return JsonMapper.ToObject(json);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(string.Format("Read [{0}] TextAsset Error!{1}", ResourcesPath + name, e.Message));
        }

        return null;
    }

    public static string ReadText(string name)
    {
        try
        {
            string text = Resources.Load<TextAsset>(ResourcesPath + name).text;

            return text;
        }
        catch (System.Exception)
        {
            RaceDebug.LogWarning(string.Format("Read [{0}] TextAsset Error!", ResourcesPath + name));
        }

        return string.Empty;
    }

    public static string GetStringDefaultByKey(string key, string defaultValue)
    {
        if (StringHelper.IsBlank(key))
        {
            // A blank key returns an empty string, not defaultValue.
            return string.Empty;
        }

        // The default is used when Localization returns a blank string for the key.
        return StringHelper.DefaultBlank(Localization.Get(key), defaultValue);
    }

    public static string GetStringByKey(string key)
    {
        return GetStringDefaultByKey(key, string.Empty);
    }

    public static string GetStringByKey(string key, params object[] objects)
    {
        try
        {
            string temp = GetStringByKey(key);
            // An unknown key yields an empty template and so an empty result. A placeholder index
            // beyond the supplied arguments throws FormatException, which is logged, and an empty
            // string is returned.
            return string.Format(temp, objects);
        }
        catch (System.Exception err)
        {
            RaceDebug.LogWarning("GetStringByKey error!" + err.Message);
        }

        return string.Empty;
    }
}
