// Stand-in for UnityEngine's immediate-mode GUI and GUILayout: nothing drawn; buttons press only when the host names one.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>The host's click: the next Button (or Toolbar entry) whose text equals it returns true once, and clears it.</summary>
        public static string pressedButton;
        static string nextControlName, focusedControl = "";

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }

        internal static bool Pressed(string text)
        {
            nextControlName = null;
            if (!enabled || text == null || text != pressedButton) return false;
            pressedButton = null;
            return true;
        }
        internal static string Field(string text)
        {
            nextControlName = null;
            return text;
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return Pressed(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text); }
        public static string TextField(Rect position, string text) { return Field(text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return Field(text); }
        public static string TextArea(Rect position, string text) { return Field(text); }

        public static void SetNextControlName(string name) { nextControlName = name; }
        public static string GetNameOfFocusedControl() { return focusedControl; }
        public static void FocusControl(string name) { focusedControl = name ?? ""; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Field(text); }
        /// <summary>The index of the entry the host pressed (see GUI.pressedButton), else the one given.</summary>
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            if (texts != null)
                for (int i = 0; i < texts.Length; i++)
                    if (GUI.Pressed(texts[i])) return i;
            return selected;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption("MinWidth", width); }
        public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption("MaxWidth", width); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1f : 0f); }
    }

    public sealed class GUILayoutOption
    {
        public readonly string kind;
        public readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }
}
