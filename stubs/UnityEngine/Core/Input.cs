// Stand-in for UnityEngine.Input: keys, axes and touches that the host sets (a player's input).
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
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        // The host's side: what the player does before the next frame.
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void AddTouch(TouchPhase phase, Vector2 position) { touchList.Add(new Touch { phase = phase, position = position }); }

        /// <summary>Ends the frame's key presses and touches (the engine calls it after each frame).</summary>
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            touchList.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
        }
    }
}
