// The "InfiniteRun" scene: every race, with the components and inspector fields the scene holds.
using UnityEngine;

namespace Example
{
    public static class InfiniteRunScene
    {
        public static void Build()
        {
            var camera = Scene.Add<Camera>("_Main Camera");
            camera.tag = "MainCamera";
        }

        public static void RegisterPrefabs()
        {
        }
    }
}
