// Stand-in for UnityEngine.Input: keys that the host sets (a player's input); no axes or touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, KeypadEnter, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        // The host's side: what the player does before the next frame.
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }

        /// <summary>Ends the frame's key presses (the engine calls it after each frame).</summary>
        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
        }
    }
}
