// Stand-in for NGUI 3's Localization: one CSV text asset "Localization" (Resources), first row
// "KEY,<language>,<language>..."; each further row is a key and its text in every language.
// `language` picks the column that Get reads; a missing key gives the key itself.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the Resources text asset "Localization" as CSV rows on first use, maps each row's first
/// field to its texts in the header's language columns, and makes Get read the chosen language's
/// column. The first header language is chosen when none was set, and a missing key or text gives
/// the key back.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> mDictionary;
    static string[] mLanguages;
    static string mLanguage;
    static int mLanguageIndex = -1;

    public static string language
    {
        get
        {
            if (mLanguage == null)
            {
                LoadIfNeeded();
                if (mLanguages.Length > 0)
                {
                    Select(mLanguages[0]);
                }
            }
            return mLanguage;
        }
        set
        {
            LoadIfNeeded();
            Select(value);
        }
    }

    public static string Get(string key)
    {
        if (key == null)
        {
            return null;
        }
        if (mLanguage == null)
        {
            // Reading the language selects the first column when none was chosen.
            string unused = language;
        }
        string[] values;
        if (mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out values) &&
            mLanguageIndex < values.Length && values[mLanguageIndex] != null)
        {
            return values[mLanguageIndex];
        }
        return key;
    }

    public static string Format(string key, params object[] parameters)
    {
        return string.Format(Get(key), parameters);
    }

    static void Select(string name)
    {
        mLanguage = name;
        mLanguageIndex = System.Array.IndexOf(mLanguages, name);
    }

    static void LoadIfNeeded()
    {
        if (mDictionary != null && mDictionary.Count > 0)
        {
            return;
        }
        mDictionary = new Dictionary<string, string[]>();
        mLanguages = new string[0];

        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        ByteReader reader = new ByteReader(asset.bytes);
        BetterList<string> header = reader.ReadCSV();
        if (header == null || header.size < 2)
        {
            return;
        }
        mLanguages = new string[header.size - 1];
        for (int i = 1; i < header.size; ++i)
        {
            mLanguages[i - 1] = header[i];
        }

        BetterList<string> row;
        while ((row = reader.ReadCSV()) != null)
        {
            if (row.size < 2 || string.IsNullOrEmpty(row[0]))
            {
                continue;
            }
            string[] values = new string[mLanguages.Length];
            for (int i = 1; i < row.size && i <= values.Length; ++i)
            {
                values[i - 1] = row[i];
            }
            mDictionary[row[0]] = values;
        }

        if (mLanguage != null)
        {
            Select(mLanguage);
        }
    }
}
