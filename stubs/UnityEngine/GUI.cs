// Stand-in for Unity 4's immediate-mode GUI (GUI, GUILayout, GUILayoutOption): inert,
// nothing is drawn.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
