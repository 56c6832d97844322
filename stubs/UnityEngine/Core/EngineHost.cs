// The engine stand-in's main loop: scene and prefab registry, the life cycle, frames, destruction and level loads.
// The host (example/, tests/) registers builders, loads a scene and runs frames; src never calls this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int loadingDepth;
        static string pendingLevel;
        static AsyncOperation pendingOperation;

        internal static bool BuildingPrefab { get; private set; }
        /// <summary>Changes whenever objects or components enter or leave the scene (the script and collider lists are kept by it).</summary>
        internal static int version;
        public static string loadedLevelName { get; private set; } = "";
        /// <summary>Exceptions that scripts threw (the engine logs them and goes on).</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        /// <summary>Called once a fixed step after FixedUpdate (physics).</summary>
        public static event Action<float> fixedStep;

        public static void RegisterScene(string name, Action builder)
        {
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
            sceneBuilders[name] = builder;
        }

        /// <summary>Registers a prefab under a Resources path; it is built once, as an asset, on first use.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            prefabBuilders[path] = builder;
            prefabs.Remove(path);
        }

        public static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject p) && p) return p;
            bool outer = BuildingPrefab;
            BuildingPrefab = true;
            try
            {
                // An unregistered path still yields an empty object named after its last segment,
                // and that object is cached like a built one; Unity's Resources.Load gives null
                // for a path with no asset.
                p = prefabBuilders.TryGetValue(path, out var build) ? build() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                p.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            finally { BuildingPrefab = outer; }
            return prefabs[path] = p;
        }

        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

        /// <summary>Clears the scene and the clock (tests start from nothing); builders stay registered.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray()) DestroyNow(go);
            scene.Clear();
            destroyQueue.Clear();
            prefabs.Clear();
            errors.Clear();
            pendingLevel = null;
            pendingOperation = null;
            loadedLevelName = "";
            Time.Reset();
            Input.Reset();
        }

        public static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

        /// <summary>Ends the scene (all but DontDestroyOnLoad objects) and builds the named one, as a level load does.</summary>
        public static void LoadScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in scene.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keepOnLoad).ToArray())
                DestroyNow(go);
            loadedLevelName = name;
            Time.LevelLoaded();
            int first = scene.Count;
            loadingDepth++;
            try { build(); }
            finally { loadingDepth--; }
            // No OnLevelWasLoaded message goes out once the new scene's scripts are awake, unlike
            // Unity, which sends it to the scripts after a level load.
            foreach (GameObject go in scene.Skip(first).ToArray()) Awaken(go);
        }

        internal static void RequestLevel(string name, AsyncOperation op)
        {
            pendingLevel = name;
            pendingOperation = op;
        }

        public static void Frame()
        {
            // A level load asked for between frames (by a click the host delivered) ends the frame it was asked in.
            if (pendingLevel != null && pendingOperation == null) LoadPending();
            Time.BeginFrame();
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.awoken) { b.started = true; Call(b, "Start", null); }
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "FixedUpdate", null);
                fixedStep?.Invoke(Time.fixedDeltaTime);
                foreach (MonoBehaviour b in Live()) b.StepRoutines(YieldPhase.Fixed);
            }
            foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "Update", null);
            foreach (MonoBehaviour b in Running()) b.StepRoutines(YieldPhase.Update);
            foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "LateUpdate", null);
            // OnGUI runs once a frame here, right after LateUpdate; Unity calls it several times a
            // frame, once for each GUI event such as layout, repaint and input.
            foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "OnGUI", null);
            foreach (MonoBehaviour b in Running()) b.StepRoutines(YieldPhase.EndOfFrame);
            Input.EndFrame();
            // Queued destroys happen only here, after OnGUI and the end-of-frame coroutines, so
            // those still see the object; Unity destroys after the Update loop and before
            // rendering, ahead of WaitForEndOfFrame. For example, a destroy queued with a 0.5
            // second delay at time 2.0 happens at the end of the first frame whose time is 2.5 or
            // later.
            foreach (var item in destroyQueue.ToArray())
                if (item.Value <= Time.time) { destroyQueue.Remove(item); DestroyNow(item.Key); }
            // With allowSceneActivation true, the scene is built at the end of the frame that
            // asked for it, so the operation goes from progress 0 straight to done. Unity instead
            // spreads the load over frames while its progress rises.
            if (pendingLevel != null && (pendingOperation == null || pendingOperation.allowSceneActivation)) LoadPending();
            else if (pendingOperation != null) pendingOperation.progress = 0.9f;
        }

        static void LoadPending()
        {
            string level = pendingLevel;
            AsyncOperation op = pendingOperation;
            pendingLevel = null;
            pendingOperation = null;
            LoadScene(level);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        /// <summary>Runs frames for the given game seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.frameStep - 1e-4));
            for (int i = 0; i < frames; i++) Frame();
        }

        static MonoBehaviour[] behaviours = new MonoBehaviour[0];
        static int behavioursVersion = -1;

        // The scene's scripts in order, listed again only when objects or components came or went since the last pass.
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            if (behavioursVersion != version)
            {
                behaviours = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
                behavioursVersion = version;
            }
            return behaviours;
        }
        static IEnumerable<MonoBehaviour> Live() { return Behaviours().Where(b => !b.destroyed && b.isActiveAndEnabled); }
        static IEnumerable<MonoBehaviour> Running() { return Behaviours().Where(b => !b.destroyed && b.gameObject.activeInHierarchy); }

        internal static void Enter(GameObject go)
        {
            if (go.isAsset || go.entered) return;
            foreach (GameObject g in Tree(go)) { g.entered = true; scene.Add(g); }
            version++;
            if (loadingDepth == 0) Awaken(go);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        static void Awaken(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabledFlag && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        static void Sleep(Behaviour b)
        {
            if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable", null); }
        }

        internal static void ComponentAdded(Component c)
        {
            version++;
            if (c.gameObject.entered && loadingDepth == 0 && c is Behaviour b) Wake(b);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (!go.entered || loadingDepth > 0) return;
            foreach (GameObject g in Tree(go).ToArray())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (nowActive) Wake(b);
                    else if (!g.activeInHierarchy)
                    {
                        Sleep(b);
                        if (b is MonoBehaviour m) m.StopAllCoroutines();
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.entered || loadingDepth > 0 || !b.awoken) return;
            if (b.enabledFlag) Wake(b); else Sleep(b);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            version++;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    scene.Remove(g);
                }
                go.transform.SetParentRaw(null);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Sleep(b);
                if (b.awoken) Call(b, "OnDestroy", null);
                if (b is MonoBehaviour m) m.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] named = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethod).ToArray();
                found = named.FirstOrDefault(m => m.GetParameters().Length == args)
                     ?? named.FirstOrDefault(m => m.GetParameters().Length <= 1);
            }
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message by name, public or not, as the engine does; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(target, args);
                // Any message that returns an IEnumerator starts a coroutine here, Update and
                // Awake included; Unity allows this for Start and some event messages but not for
                // Awake or Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>Calls a named method on the first (or index-th) component of that type name, or on the object of that
        /// name, active ones first (a button's handler may sit on a closed panel that it opens).</summary>
        public static bool Invoke(string typeName, string method, string arg, int index = 0)
        {
            MonoBehaviour target = Behaviours().Where(b => !b.destroyed && (b.GetType().Name == typeName
                    || b.gameObject.name == typeName && FindMethod(b.GetType(), method, arg == null ? 0 : 1) != null))
                .OrderBy(b => b.gameObject.activeInHierarchy ? 0 : 1).ElementAtOrDefault(index);
            if (target == null) return false;
            MethodInfo m = FindMethod(target.GetType(), method, arg == null ? 0 : 1);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object value = ps.Length == 0 ? null : Convert(arg, ps[0].ParameterType);
            return Call(target, method, value);
        }

        static object Convert(string text, Type type)
        {
            if (text == null) return null;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(GameObject)) return GameObject.Find(text);
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
