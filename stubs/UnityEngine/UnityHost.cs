// Part of the Unity engine stand-in (no Unity counterpart): the host's handle on the engine. It sets the data
// folders, resets the engine between runs, runs frames at a given delta time, registers the level builders that
// Application.LoadLevel calls and the assets Resources.Load returns, and sets keyboard keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class UnityHost
    {
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static void SetFolders(string persistentDataPath, string resourcesPath = null)
        {
            Application.s_PersistentDataPath = Application.NormalizeFolder(persistentDataPath);
            System.IO.Directory.CreateDirectory(Application.s_PersistentDataPath);
            Application.s_ResourcesPath = resourcesPath == null ? null : Application.NormalizeFolder(resourcesPath);
            PlayerPrefs.Unload();
        }

        /// <summary>
        /// Destroys every object at once (OnDisable/OnDestroy run), clears time, input, registered resources and
        /// levels, and reloads PlayerPrefs from its file.
        /// </summary>
        public static void Reset()
        {
            EngineLoop.Reset(new List<Object>(s_Resources.Values));
            s_Resources.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Random.Reset();
            Application.s_LoadedLevel = 0;
            PlayerPrefs.Unload();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30)
        {
            for (int i = 0; i < count; i++)
                EngineLoop.RunFrame(deltaTime);
        }

        public static void RegisterLevel(int index, string name, Action build)
        {
            EngineLoop.RegisterLevel(index, name, build);
        }

        /// <summary>Resources.Load(path) returns the asset; a GameObject is taken out of the scene, as a prefab.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            string key = path.Replace('\\', '/').Trim('/');
            GameObject go = asset as GameObject;
            if (go != null)
                EngineLoop.MakeAsset(go);
            s_Resources[key] = asset;
        }

        internal static Object FindResource(string key)
        {
            Object asset;
            return s_Resources.TryGetValue(key, out asset) && asset != null ? asset : null;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }
    }
}
