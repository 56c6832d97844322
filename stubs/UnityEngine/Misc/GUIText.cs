// Stand-in for UnityEngine.GUIText (the old on-screen text element): its text and look kept, nothing drawn.
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
