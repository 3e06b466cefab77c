// Stand-in for UnityEngine.Application (Unity 4): data folders set by the host (UnityHost.SetFolders), the
// platform (WindowsEditor: the game then reads downloaded configs from dataPath/../Config/Download/), level
// loading through the builders the host registers (at the end of the frame, or at the start of the next frame when
// asked for between frames); Quit and OpenURL do nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        internal static string s_PersistentDataPath;
        internal static string s_ResourcesPath;
        internal static int s_LoadedLevel;

        internal static string NormalizeFolder(string path)
        {
            return Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');
        }

        internal static string ResourcesFolder
        {
            get
            {
                if (s_ResourcesPath == null)
                    s_ResourcesPath = NormalizeFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
                return s_ResourcesPath;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = NormalizeFolder(Path.Combine(AppContext.BaseDirectory, "PersistentData"));
                return s_PersistentDataPath;
            }
        }

        /// <summary>The folder holding the Resources folder, as Unity's Assets folder holds it.</summary>
        public static string dataPath { get { return NormalizeFolder(Path.Combine(ResourcesFolder, "..")); } }

        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static int targetFrameRate { get; set; } = -1;

        public static int loadedLevel { get { return s_LoadedLevel; } }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoadLevel(index, null);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineLoop.RequestLoadLevel(EngineLoop.FindLevel(levelName), levelName);
        }

        public static void Quit()
        {
        }

        public static void OpenURL(string url)
        {
        }
    }
}
