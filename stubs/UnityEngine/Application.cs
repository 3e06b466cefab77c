// Stand-in for UnityEngine.Application (Unity 4): data folders set by the host (UnityHost.SetFolders), the
// platform (WindowsEditor: the game then reads downloaded configs from dataPath/../Config/Download/), level
// loading through the builders the host registers (at the end of the frame, or at the start of the next frame when
// asked for between frames), and Quit/OpenURL recorded for the host to read.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        internal static string s_PersistentDataPath;
        internal static string s_ResourcesPath;
        internal static int s_LoadedLevel;
        internal static string s_LoadedLevelName = "";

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

        public static string temporaryCachePath { get { return persistentDataPath + "/Cache"; } }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }

        public static bool isEditor { get { return true; } }

        public static bool isPlaying { get { return true; } }

        public static bool isMobilePlatform { get { return false; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string version { get { return "1.0"; } }

        public static string unityVersion { get { return "4.6.0f3"; } }

        public static int loadedLevel { get { return s_LoadedLevel; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static bool isLoadingLevel { get { return EngineLoop.IsLoadingLevel; } }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoadLevel(index, null);
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLoadLevel(EngineLoop.FindLevel(name), name);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return EngineLoop.RequestLoadLevel(index, null);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineLoop.RequestLoadLevel(EngineLoop.FindLevel(levelName), levelName);
        }

        public static void Quit()
        {
            UnityHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            UnityHost.LastOpenedUrl = url;
        }
    }
}
