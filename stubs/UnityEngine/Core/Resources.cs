// Stand-in for UnityEngine.Resources: prefabs that the host registered, else a blank placeholder (missing art).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.Prefab(path); }
    }
}
