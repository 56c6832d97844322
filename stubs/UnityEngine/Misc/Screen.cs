// Stand-in for UnityEngine.Screen: the window size in pixels (1280x720 unless the host sets another).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
