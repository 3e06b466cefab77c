// Stand-in for UnityEngine.Input and KeyCode (Unity 4): keyboard state set by the host through
// UnityHost.SetKey; no mouse movement, touches, axes or accelerometer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97, B = 98, C = 99, D = 100, G = 103,
        P = 112, T = 116, X = 120,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        // Called by UnityHost.SetKey: a press is seen by GetKeyDown and a release by GetKeyUp until EndFrame.
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_Held.Add(key)) s_Down.Add(key);
            }
            else
            {
                if (s_Held.Remove(key)) s_Up.Add(key);
            }
        }

        // Called by the frame loop at the end of each frame: the Down/Up edges last one frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        // Called by UnityHost.Reset: no key held.
        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
    }
}
