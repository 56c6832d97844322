// Stand-in for the Facebook SDK's callback delegates and HttpMethod, in the forms src uses.
namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);

    public enum HttpMethod { GET, POST, DELETE }
}
