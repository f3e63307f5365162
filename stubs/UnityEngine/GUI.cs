// Stand-in for Unity 4's UnityEngine API (not the engine): the immediate-mode GUI (GUI, GUILayout,
// GUISkin, GUIStyle, GUIContent, GUILayoutOption). Nothing is drawn and no control is ever pressed.
namespace UnityEngine
{
    public class GUIStyle
    {
        public Font font;
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), label = new GUIStyle();
    }

    public class GUIContent
    {
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
    }
}
