// Stand-in for UnityEngine.GUIText (the old on-screen text element): nothing kept or drawn.
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
    }
}
