// Stand-in for UnityEngine.PlayerPrefs (Unity 4): int and string values by key, kept in
// PlayerPrefs.json under Application.persistentDataPath; the file is written on every change and read on first
// use (again after UnityHost.SetFolders or UnityHost.Reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity also stores float values. This stub keeps only ints and strings.
    /// </summary>
    public sealed class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        static Store s_Store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Unload()
        {
            s_Store = null;
        }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    string file = FilePath;
                    s_Store = File.Exists(file)
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), s_Options) ?? new Store()
                        : new Store();
                }
                return s_Store;
            }
        }

        static void Write()
        {
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string temp = file + ".tmp";
            // Unity writes to disk only on Save or on quit. This stub writes the whole file on
            // every change.
            File.WriteAllText(temp, JsonSerializer.Serialize(s_Store, s_Options));
            File.Move(temp, file, true);
        }

        static void RemoveEverywhere(Store data, string key)
        {
            data.ints.Remove(key);
            data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Store data = Data;
            RemoveEverywhere(data, key);
            data.ints[key] = value;
            Write();
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store data = Data;
            RemoveEverywhere(data, key);
            data.strings[key] = value ?? "";
            Write();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store data = Data;
            return data.ints.ContainsKey(key) || data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            RemoveEverywhere(Data, key);
            Write();
        }
    }
}
