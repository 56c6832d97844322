// Stand-in for UnityEngine.Application: the platform this build acts as (GAME_PLATFORM), level loads, URLs and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer,
        Android, LinuxPlayer, WebGLPlayer
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Unity gives the real platform; here GAME_PLATFORM does, and an unset, unknown or editor
        /// value gives WindowsPlayer.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                if (!Enum.TryParse(name, true, out RuntimePlatform p) || p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.OSXEditor)
                    return RuntimePlatform.WindowsPlayer;
                return p;
            }
        }
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RacingGame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) { EngineHost.RequestLevel(name, null); }
        public static void LoadLevel(int index) { EngineHost.RequestLevel(EngineHost.SceneName(index), null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineHost.RequestLevel(name, op);
            return op;
        }

        /// <summary>
        /// Quit only sets quitRequested, and the URL, page-script and screenshot calls only write a
        /// log line, unlike Unity.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
        public static void ExternalEval(string script) { External(script); }
        public static void ExternalCall(string functionName, params object[] args) { External(functionName + "(" + string.Join(",", args) + ")"); }
        static void External(string call)
        {
            Debug.Log("page script: " + call);
        }
        public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }
    }
}
