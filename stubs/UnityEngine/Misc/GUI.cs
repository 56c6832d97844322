// Stand-in for UnityEngine's immediate-mode GUI and GUILayout: nothing drawn; buttons press only when the host names one.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>The host's click: the next Button (or Toolbar entry) whose text equals it returns true once, and clears it.</summary>
        public static string pressedButton;
        static string focusedControl = "";

        public static bool enabled { get; set; } = true;

        internal static bool Pressed(string text)
        {
            if (!enabled || text == null || text != pressedButton) return false;
            pressedButton = null;
            return true;
        }
        internal static string Field(string text)
        {
            return text;
        }

        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return focusedControl; }
        public static void FocusControl(string name) { focusedControl = name ?? ""; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        /// <summary>The index of the entry the host pressed (see GUI.pressedButton), else the one given.</summary>
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            if (texts != null)
                for (int i = 0; i < texts.Length; i++)
                    if (GUI.Pressed(texts[i])) return i;
            return selected;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }
}
