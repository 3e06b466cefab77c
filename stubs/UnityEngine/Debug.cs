// Stand-in for UnityEngine.Debug (Unity 4): log lines go to Console.Error; the gizmo lines draw nothing.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        /// <summary>
        /// Only stores the value; in Unity, setting it opens or closes the developer console.
        /// </summary>
        public static bool developerConsoleVisible { get; set; }

        static void Write(string kind, object message)
        {
            Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
