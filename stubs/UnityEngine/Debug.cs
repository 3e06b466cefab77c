// Stand-in for UnityEngine.Debug (Unity 4): log lines go to Console.Error (Log and LogWarning are silenced by
// UnityHost.Quiet); the gizmo lines draw nothing.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static bool developerConsoleVisible { get; set; }

        static void Write(string kind, object message, bool always)
        {
            if (UnityHost.Quiet && !always)
                return;
            Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message, false); }
        public static void Log(object message, Object context) { Write("", message, false); }
        public static void LogWarning(object message) { Write("Warning: ", message, false); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message, false); }
        public static void LogError(object message) { Write("Error: ", message, true); }
        public static void LogError(object message, Object context) { Write("Error: ", message, true); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, true); }
        public static void LogException(Exception exception, Object context) { Write("Exception: ", exception, true); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        public static void Break() { }
    }
}
