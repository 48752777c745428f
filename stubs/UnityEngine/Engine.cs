// Stand-in for the Unity engine (not on these machines): the player loop. It holds the world,
// loads the host's scene set-ups by name, runs frames of 0.02 s game time (Start, FixedUpdate with
// plain physics, Update, coroutines, OnGUI, deferred Destroy and scene loads), and prints what a
// script throws as Unity's console would. Engine is the host's side; the rest is Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool makingPrefab;
        static readonly List<(string name, Action setup)> scenes = new List<(string, Action)>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int loading;
        static int? pendingScene;
        static float fixedAccumulator;
        internal static bool inFixedUpdate;

        /// <summary>Every exception a script threw, in order; the frame went on after each.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Every line the game logged (Debug.Log*, print, OpenURL, the service stand-ins).</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool Quiet;

        /// <summary>A fresh world: no objects, no scenes, time at zero, input cleared, PlayerPrefs read again from its file.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            pendingAwake.Clear();
            pendingScene = null;
            loading = 0;
            fixedAccumulator = 0;
            Exceptions.Clear();
            Log.Clear();
            Time.Reset();
            Input.Clear();
            GUI.Reset();
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            Screen.width = 1920;
            Screen.height = 1080;
            PlayerPrefs.Reload();
            Social.Active = null;
        }

        /// <summary>Registers a scene set-up; its build index is the order of registration.</summary>
        public static void AddScene(string name, Action setup) => scenes.Add((name, setup));

        /// <summary>Starts the game as Unity would: scene 0 is loaded.</summary>
        public static void Boot() => LoadNow(0);

        /// <summary>Creates an object that stays out of the scene (not found, not ticked), for Instantiate.</summary>
        public static GameObject Prefab(string name, Transform parent = null)
        {
            makingPrefab = true;
            try
            {
                GameObject g = new GameObject(name);
                if (parent != null) g.transform.SetParent(parent, false);
                return g;
            }
            finally { makingPrefab = false; }
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void Run(float seconds) => Frames((int)Math.Round(seconds / Step));

        /// <summary>One frame: Start, FixedUpdate and physics when game time moves, Update, coroutines, OnGUI, then deferred work.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Tick(null);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Step - 1e-6f)
            {
                fixedAccumulator -= Step;
                inFixedUpdate = true;
                Tick("FixedUpdate");
                Physics.Simulate(Step);
                inFixedUpdate = false;
            }
            // No LateUpdate message is sent, unlike Unity, which calls it after Update every
            // frame.
            Tick("Update");
            RunRoutines();
            Animation.Advance(Time.deltaTime);
            // OnGUI is called once per frame here, where Unity may call it several times a frame,
            // once for layout and once per event or repaint.
            Tick("OnGUI");
            EndFrame();
        }

        /// <summary>Sends the message to every live script, calling Start first for a script that has not started.</summary>
        static void Tick(string message)
        {
            foreach (MonoBehaviour b in Ticking())
            {
                if (!b.Alive || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started) { b.started = true; Message(b, "Start"); }
                if (message != null && b.Alive && b.enabled && b.gameObject.activeInHierarchy) Message(b, message);
            }
        }

        static void EndFrame()
        {
            Input.EndFrame();
            GUI.Reset();
            ProcessDestroys();
            if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                LoadNow(index);
            }
        }

        public static void Quit() { foreach (MonoBehaviour b in Ticking()) Message(b, "OnApplicationQuit"); }
        public static void Pause(bool paused) { foreach (MonoBehaviour b in Ticking()) Message(b, "OnApplicationPause", paused); }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToList();

        static List<MonoBehaviour> Ticking() => objects.Where(g => g.InScene && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.Alive && b.enabled && b.awoken).ToList();

        // ---- scenes ----

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = index;
        }

        internal static void RequestLoad(int index) => pendingScene = index;

        static void LoadNow(int index)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            Time.timeSinceLevelLoadStart = Time.time;
            loading++;
            try { scenes[index].setup(); }
            finally { loading--; }
            AwakePending();
            ProcessDestroys();
            foreach (MonoBehaviour b in Ticking()) Message(b, "OnLevelWasLoaded", index);
        }

        // ---- lifetime ----

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                pendingAwake.Add(b);
                if (loading == 0) AwakePending();
            }
        }

        static void AwakePending()
        {
            while (pendingAwake.Count > 0)
            {
                MonoBehaviour b = pendingAwake[0];
                pendingAwake.RemoveAt(0);
                if (b.Alive && b.gameObject.InScene && b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Message(b, "Awake");
            if (b.Alive && b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (!g.InScene) return;
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true))
            {
                bool chain = true;
                for (GameObject t = b.gameObject; t != g && chain; t = t.transform.parent.gameObject) chain = t.activeSelf;
                if (!chain) continue;
                if (active)
                {
                    if (!b.awoken) { if (loading == 0) Wake(b); }
                    else if (b.enabled) Message(b, "OnEnable");
                }
                else
                {
                    b.routines.Clear();
                    if (b.awoken && b.enabled) Message(b, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var d in destroyQueue.ToList())
            {
                if (d.time > Time.time + 1e-6f) continue;
                destroyQueue.Remove(d);
                if (d.obj is GameObject g) DestroyNow(g);
                else if (d.obj is Component c && !c.destroyed)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Message(b, "OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                b.routines.Clear();
                // OnDestroy is never sent here, neither for a destroyed object nor for a destroyed
                // component, whereas Unity sends it after OnDisable.
                if (b.awoken && b.enabled && g.activeInHierarchy && g.InScene) Message(b, "OnDisable");
            }
            g.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
            {
                if (!(pair.Value is Component c)) continue;
                c.CopyFrom((Component)pair.Key);
                if (c is Transform) continue;
                foreach (FieldInfo f in AllFields(c.GetType()))
                    if (f.GetValue(c) is Object o && !(o is Transform) && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map) if (pair.Value is Component c) Added(c);
            return original is Component comp ? map[comp] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            if (source.transform is RectTransform) copy.MakeRect();
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AddComponentInternal(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Message(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] call = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            try
            {
                object result = m.Invoke(b, call);
                if (result is IEnumerator e) StartRoutine(b, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException, b, name); }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        static void Report(Exception ex, MonoBehaviour b, string where)
        {
            Exceptions.Add(ex);
            string line = ex.GetType().Name + ": " + ex.Message + "\n  in " + b.GetType().Name + "." + where + " on '" + b.name + "'\n" + ex.StackTrace;
            Log.Add(line);
            Console.Error.WriteLine(line);
        }

        internal static void Print(string line)
        {
            Log.Add(line);
            if (!Quiet) Console.WriteLine(line);
        }

        // ---- coroutines ----

        internal class Routine
        {
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float waitUntil;
            public bool done;
        }

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e)
        {
            Routine r = new Routine();
            r.stack.Push(e);
            b.routines.Add(r);
            Advance(b, r);
            return new Coroutine { routine = r };
        }

        static void RunRoutines()
        {
            foreach (MonoBehaviour b in Ticking())
                foreach (Routine r in b.routines.ToList())
                    if (!r.done && Time.time >= r.waitUntil - 1e-6f && b.routines.Contains(r)) Advance(b, r);
        }

        static void Advance(MonoBehaviour b, Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex, b, "coroutine"); more = false; r.stack.Clear(); }
                if (!more) { if (r.stack.Count > 0) r.stack.Pop(); continue; }
                object y = e.Current;
                // Only WaitForSeconds and a nested IEnumerator get their own timing; any other
                // yielded value resumes the routine on the next frame, whatever Unity would wait
                // on for it.
                if (y is WaitForSeconds w) r.waitUntil = Time.time + w.seconds;
                else if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                return;
            }
            r.done = true;
            b.routines.Remove(r);
        }
    }

    public static class Time
    {
        static float scaledTime, realTime;
        internal static float timeSinceLevelLoadStart;
        static float frameDelta;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float time => scaledTime;
        public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : frameDelta;
        /// <summary>
        /// fixedDeltaTime is read-only and fixed at 0.02 s here, where Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => Engine.Step;
        /// <summary>
        /// unscaledDeltaTime is always the 0.02 s step in this stub, not the measured length of the
        /// last frame as in Unity.
        /// </summary>
        public static float unscaledDeltaTime => Engine.Step;
        /// <summary>
        /// realtimeSinceStartup here grows by 0.02 s per frame, not with wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup => realTime;
        public static float timeSinceLevelLoad => scaledTime - timeSinceLevelLoadStart;

        internal static void Reset() { scaledTime = realTime = timeSinceLevelLoadStart = frameDelta = 0; timeScale = 1; frameCount = 0; }

        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = Engine.Step * timeScale;
            scaledTime += frameDelta;
            realTime += Engine.Step;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Engine's frames do not read targetFrameRate, since each frame is a fixed 0.02 s step,
        /// while Unity uses it to pace frames.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        /// <summary>
        /// The index is not checked here: an index outside the registered scenes makes LoadNow
        /// throw at the end of the frame, where Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        /// <summary>
        /// OpenURL only logs the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is a settable field that Reset puts back to 1920x1080; in Unity width and
        /// height are read-only and report the real display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Print("Error: " + message);
        /// <summary>
        /// Break only logs a line, where Unity pauses the editor.
        /// </summary>
        public static void Break() => Engine.Print("Debug.Break");
    }
}
