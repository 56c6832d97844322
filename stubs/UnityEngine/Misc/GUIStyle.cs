// Stand-in for UnityEngine's GUIStyle and GUISkin: styles that the immediate-mode GUI stand-in accepts and ignores.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
    }
}
