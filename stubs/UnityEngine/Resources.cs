// Stand-in for UnityEngine.Resources (Unity 4): Load returns an asset the host registered
// (UnityHost.RegisterResource; a registered GameObject also answers for its components), else a TextAsset read
// from the file under the Resources folder whose name without extension matches the path, else null.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>
        /// The empty entry also lets a path that names its own extension, such as
        /// "Levels/intro.txt", load here, while Unity finds no resource when the extension is
        /// included in the path.
        /// </summary>
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".ini", ".xml", "" };

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
                return null;
            string key = path.Replace('\\', '/').Trim('/');
            Object asset = UnityHost.FindResource(key);
            if (asset != null)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                    return asset;
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return go.GetComponent(systemTypeInstance);
                return null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return null;
            string file = FindFile(key);
            if (file == null)
                return null;
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }

        // The file for a resource path: exact spelling first, then the same path ignoring case.
        static string FindFile(string key)
        {
            string root = Application.ResourcesFolder;
            foreach (string ext in s_TextExtensions)
            {
                string candidate = Path.Combine(root, key + ext);
                if (File.Exists(candidate))
                    return candidate;
            }
            string[] parts = key.Split('/');
            string dir = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir))
                    return null;
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        next = d;
                        break;
                    }
                }
                if (next == null)
                    return null;
                dir = next;
            }
            if (!Directory.Exists(dir))
                return null;
            string last = parts[parts.Length - 1];
            foreach (string ext in s_TextExtensions)
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    string fileName = Path.GetFileName(f);
                    if (string.Equals(fileName, last + ext, StringComparison.OrdinalIgnoreCase))
                        return f;
                }
            }
            return null;
        }
    }
}
