// Stand-in for UnityEngine.Resources: prefabs that the host registered, else a blank placeholder (missing art).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.Prefab(path); }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}
