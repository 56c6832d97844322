// The "TitleScreen" scene: all menus, with the components and inspector fields the scene holds.
using UnityEngine;

namespace Example
{
    public static class TitleScreenScene
    {
        public static void Build()
        {
            var camera = Scene.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            Scene.Node("UI Root");
        }
    }
}
