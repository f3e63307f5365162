// Stand-in for Unity 4's UnityEngine API (not the engine): the immediate-mode GUI (GUI, GUILayout,
// GUISkin, GUIStyle, GUIContent, GUILayoutOption). Nothing is drawn: each frame's controls are kept
// as lines of text, and a control can be pressed by its text for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public Font font;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), toggle = new GUIStyle();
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
        // Stand-in only: the controls of the last OnGUI pass, a line each, and the text of the
        // button, toggle or toolbar item that the next pass presses.
        public static readonly List<string> Drawn = new List<string>();
        public static string Pressed;

        internal static void BeginFrame()
        {
            Drawn.Clear();
        }

        private static bool Draw(string kind, string text)
        {
            Drawn.Add(kind + ": " + text);
            if (Pressed != text)
                return false;
            Pressed = null;
            return true;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { Draw("label", text); }
        public static void Box(string text, params GUILayoutOption[] options) { Draw("box", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return Draw("button", text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Draw(value ? "toggle on" : "toggle off", text) != value; }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
                if (Draw(i == selected ? "toolbar on" : "toolbar off", texts[i]))
                    result = i;
            return result;
        }
    }
}
