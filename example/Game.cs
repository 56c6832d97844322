// Registers the game's scenes and prefabs with the engine stand-in, as the built game holds them.
using UnityEngine;

namespace Example
{
    public static class Game
    {
        public static void Register()
        {
            EngineHost.RegisterScene("TitleScreen", TitleScreenScene.Build);
        }

        /// <summary>The player's CP and diamonds, for `show`.</summary>
        public static string Purse()
        {
            return "";
        }
    }
}
