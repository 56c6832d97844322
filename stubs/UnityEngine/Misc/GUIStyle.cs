// Stand-in for UnityEngine's GUIStyle and GUISkin: named styles that the immediate-mode GUI stand-in accepts and ignores.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            richText = other.richText;
        }
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollview" };
    }
}
