// The host side of the stand-in engine, used by the example and the tests in Unity's place: it keeps the scene,
// steps frames (Start, FixedUpdate and physics, Update, invokes and coroutines, LateUpdate, destruction), loads the
// scenes and prefabs that the host registered, and calls scripts' methods by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static int buildingAssets;
        static string pendingScene;

        public static void RegisterScene(string sceneName, Action build) { sceneBuilders[sceneName] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        // Clears the scene, time, invokes and coroutines; registrations stay.
        public static void Reset()
        {
            foreach (GameObject g in scene)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            scene.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            assets.Clear();
            pendingScene = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.OpenedURLs.Clear();
            Random.generator = new System.Random(1);
        }

        // Builds the named scene now, in place of what is there.
        public static void LoadScene(string sceneName)
        {
            pendingScene = null;
            foreach (GameObject g in scene.ToList())
                if (!g.transform.root.gameObject.keptOnLoad) DestroyNow(g);
            Application.loadedLevelName = sceneName;
            // A name that was never registered throws KeyNotFoundException here, while Unity logs
            // an error and keeps the current scene.
            sceneBuilders[sceneName]();
        }

        internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

        public static void Run(float seconds) { Step((int)Math.Round(seconds / FrameTime)); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            if (pendingScene != null) LoadScene(pendingScene);
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
            {
                if (!Live(b)) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            // FixedUpdate and physics run exactly once per frame while time moves, whereas Unity
            // runs them on its own fixed timestep, which can mean zero or several times in one
            // frame.
            if (Time.timeScale > 0f)
            {
                EachRunning("FixedUpdate");
                foreach (Rigidbody body in ActiveObjects().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                    body.Simulate(Time.deltaTime);
                Resume(c => c.waitingFor is WaitForFixedUpdate);
            }
            EachRunning("Update");
            foreach (Invocation inv in invokes.Where(v => v.due <= Time.time).OrderBy(v => v.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat < 0f) invokes.Remove(inv);
                else inv.due += Math.Max(inv.repeat, 0.0001f);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            Resume(c => !(c.waitingFor is WaitForFixedUpdate) && c.resumeAt <= Time.time);
            EachRunning("LateUpdate");
            foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject); }

        static IEnumerable<MonoBehaviour> Running()
        {
            return ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled);
        }

        static void EachRunning(string method)
        {
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToList())
                if (Live(b)) Call(b, method, null);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return scene.Where(g => !g.destroyed && g.activeInHierarchy);
        }

        internal static bool InScene(GameObject g) { return scene.Contains(g); }

        internal static void Register(GameObject g)
        {
            if (buildingAssets == 0) scene.Add(g);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        internal static void AwakeTree(GameObject g)
        {
            if (!InScene(g)) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        // Calls a script's method by name, public or private, in its class or a base class.
        internal static void Call(MonoBehaviour target, string methodName, object argument)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == methodName && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).ToArray();
                if (found.Length == 0) continue;
                MethodInfo method = found[0];
                object[] args = method.GetParameters().Length == 1 ? new[] { argument } : new object[0];
                try
                {
                    object result = method.Invoke(target, args);
                    if (result is IEnumerator) StartRoutine(target, (IEnumerator)result);
                }
                catch (TargetInvocationException e)
                {
                    // Unity logs an exception thrown by a script and carries on with the frame;
                    // here it leaves Step with its original stack trace, and the rest of the frame
                    // does not run.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(v => v.owner == owner && (method == null || v.method == method));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                routines.Remove(c);
                return;
            }
            // Any other yielded value, a nested Coroutine included, also resumes next frame,
            // whereas Unity waits for a yielded Coroutine to finish.
            c.waitingFor = c.routine.Current;
            WaitForSeconds wait = c.waitingFor as WaitForSeconds;
            // A plain yield waits for the next frame.
            c.resumeAt = Time.time + (wait != null ? wait.seconds : 0.0001f);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in routines.Where(ready).ToList())
            {
                if (!routines.Contains(c)) continue;
                // Unity stops coroutines of destroyed and deactivated objects.
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
                else Advance(c);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            // No OnDisable or OnDestroy is called on the scripts, unlike Unity, which calls both
            // when an object is destroyed.
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            scene.Remove(g);
            invokes.RemoveAll(v => v.owner.gameObject == g);
            routines.RemoveAll(c => c.owner.gameObject == g);
        }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset)) return asset;
            buildingAssets++;
            try
            {
                Func<GameObject> build;
                // Missing art: a blank placeholder named after the asset.
                asset = prefabBuilders.TryGetValue(path, out build) ? build() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            }
            finally { buildingAssets--; }
            assets[path] = asset;
            return asset;
        }

        // Copies an object with its components and children, as Unity's Instantiate does: scripts get their
        // public and [SerializeField] fields, and references inside the copied hierarchy point into the copy.
        internal static T Clone<T>(T original, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // As in Unity, the copy is placed before it wakes.
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            // Only Awake runs, whereas Unity also calls OnEnable on the copy's enabled scripts;
            // this stub never calls OnEnable.
            if (copy.activeInHierarchy) AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform t = new Transform();
            GameObject copy = new GameObject(source.name, t);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            Register(copy);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            if (parent != null) { t.parent = parent; t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; }
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc;
                if (c is MonoBehaviour)
                {
                    cc = (Component)Activator.CreateInstance(c.GetType());
                    // Values are assigned as they stand, so a serialized List or serializable
                    // class ends up shared with the original, where Unity gives the copy its own;
                    // public fields marked NonSerialized are copied too, which Unity skips.
                    foreach (FieldInfo f in Fields(c.GetType()).Where(IsSerialized)) f.SetValue(cc, f.GetValue(c));
                }
                else
                {
                    cc = (Component)c.ShallowCopy();
                    cc.OnCloned();
                }
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && !f.IsInitOnly
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                Object o = value as Object;
                Object mapped;
                if (!ReferenceEquals(o, null) && !(c is Transform) && map.TryGetValue(o, out mapped))
                    f.SetValue(c, mapped);
                Array array = value as Array;
                if (array != null && !(c is Transform) && IsSerialized(f))
                {
                    Array copied = (Array)array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                    {
                        Object element = copied.GetValue(i) as Object;
                        if (!ReferenceEquals(element, null) && map.TryGetValue(element, out mapped)) copied.SetValue(mapped, i);
                    }
                    f.SetValue(c, copied);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// Stored only: every frame here lasts Host.FrameTime scaled by Time.timeScale, whereas
        /// Unity uses this value to pace its frames.
        /// </summary>
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }
        // The addresses asked for, kept for the host to read.
        public static readonly List<string> OpenedURLs = new List<string>();

        // As in Unity, the scene changes at the start of the next frame.
        public static void LoadLevel(string name) { Host.RequestScene(name); }

        /// <summary>
        /// Records and logs the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Never returns null: Unity gives null where no asset exists at the path, while here a
        /// placeholder is built and cached.
        /// </summary>
        public static Object Load(string path) { return Host.LoadAsset(path); }
        /// <summary>
        /// Does nothing, where Unity frees assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        // Kept in memory for the life of the process.
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing, where Unity writes the values to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine(message); }
    }

    // A device: vibration does nothing here.
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
