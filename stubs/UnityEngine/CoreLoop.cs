// Stand-in for Unity's player loop, scenes, time, input, prefs and application services, written for
// this project so the game's scripts run without Unity; not Unity's code. The start (host/) drives it
// with EngineHost.Frame(), in simulated time: 60 frames a second, fixed step 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android, IPhonePlayer, LinuxPlayer }

    public enum KeyCode { None, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return }

    /// <summary>The engine's side of the objects: lifecycle messages, frame loop, coroutines, destroy
    /// queue and scene loads.</summary>
    public static class EngineHost
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> s_deferred = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Action> s_later = new List<Action>();
        static int s_defer;
        static object s_pendingScene;
        internal static bool s_inFixedUpdate;
        internal static string[] s_buildScenes = new string[0];
        internal static Action<string> s_sceneBuilder;
        internal static string s_activeScene = "";

        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<Component> AllComponents(bool activeOnly) =>
            s_components.Where(c => !c.m_destroyed && (!activeOnly || c.gameObject.activeInHierarchy)).ToArray();

        /// <summary>Runs build with lifecycle messages held back, then sends Awake and OnEnable to
        /// everything it made that is active, as a scene load or Instantiate does.</summary>
        public static void Build(Action build)
        {
            s_defer++;
            try { build(); }
            finally
            {
                if (--s_defer == 0)
                {
                    var made = s_deferred.ToArray();
                    s_deferred.Clear();
                    foreach (var go in made) go.m_activeInHierarchy = ComputeActive(go);
                    foreach (var go in made)
                        if (!go.m_destroyed && !go.m_isAsset)
                            foreach (var c in go.m_components.ToArray()) Sync(c);
                }
            }
        }

        /// <summary>Makes a prefab: a hierarchy that is kept aside, gets no messages and is only
        /// copied by Instantiate.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            GameObject root = null;
            Build(() =>
            {
                root = build();
                foreach (var t in root.transform.Walk())
                {
                    t.gameObject.m_isAsset = true;
                    s_objects.Remove(t.gameObject);
                    foreach (var c in t.gameObject.m_components) s_components.Remove(c);
                }
            });
            return root;
        }

        static bool ComputeActive(GameObject go) =>
            !go.m_isAsset && !go.m_destroyed && go.m_activeSelf && (go.transform.parent == null || ComputeActive(go.transform.parent.gameObject));

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            if (s_defer > 0) s_deferred.Add(go);
            else go.m_activeInHierarchy = true;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.m_isAsset) return;
            s_components.Add(c);
            if (s_defer == 0) Sync(c);
        }

        /// <summary>Runs an answer of an outside service on the next frame, as an asynchronous call
        /// would arrive.</summary>
        internal static void Later(Action action) => s_later.Add(action);

        internal static void Replace(Component old, Component now)
        {
            int i = s_components.IndexOf(old);
            if (i >= 0) s_components[i] = now;
        }

        internal static void RefreshActive(GameObject root)
        {
            if (root.m_isAsset) return;
            // The whole subtree changes state first, then the messages go out, as in Unity.
            var all = root.transform.Walk().Select(t => t.gameObject).ToList();
            foreach (var go in all) go.m_activeInHierarchy = ComputeActive(go);
            if (s_defer > 0) return;
            foreach (var go in all)
                foreach (var c in go.m_components.ToArray()) Sync(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (s_defer == 0 && b.gameObject != null && !b.gameObject.m_isAsset) Sync(b);
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable in line with its state.</summary>
        static void Sync(Component c)
        {
            if (c.m_destroyed) return;
            bool active = c.gameObject.m_activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, "Awake");
            }
            bool enable = active && !c.m_destroyed && (!(c is Behaviour b) || b.enabled);
            if (enable && !c.m_enableCalled)
            {
                c.m_enableCalled = true;
                Call(c, "OnEnable");
            }
            else if (!enable && c.m_enableCalled)
            {
                c.m_enableCalled = false;
                Call(c, "OnDisable");
            }
            if (!c.gameObject.m_activeInHierarchy)
                foreach (var co in s_coroutines) if (co.m_owner == c) co.m_done = true;
        }

        static MethodInfo Find(Type type, string method, int argCount)
        {
            if (s_methods.TryGetValue((type, method, argCount), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argCount);
            return s_methods[(type, method, argCount)] = m;
        }

        /// <summary>Sends a message as Unity does; an exception is logged and the frame goes on.</summary>
        public static object Call(Component c, string method, params object[] args)
        {
            var m = Find(c.GetType(), method, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, c, method); }
            catch (Exception e) { LogException(e, c, method); }
            return null;
        }

        internal static void LogException(Exception e, Component c, string method)
        {
            string where = c == null ? method : $"{c.GetType().Name}.{method} on {c.name}";
            string frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"Exception in {where}: {e.GetType().Name}: {e.Message} {frame}");
        }

        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (var c in go.m_components.ToArray())
                if (arg == null) Call(c, method); else Call(c, method, arg);
        }

        /// <summary>Sends a message with one argument to every active behaviour, as the engine does
        /// with OnApplicationPause.</summary>
        public static void SendToAll(string method, object arg)
        {
            foreach (var c in AllComponents(true)) if (c is MonoBehaviour && c.m_enableCalled) Call(c, method, arg);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_coroutines)
                if (co.m_owner == owner && (routine == null || co.m_root == routine)) co.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e, co.m_owner, "coroutine"); co.m_done = true; break; }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_resumeTime = Time.time + w.m_seconds;
                break;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
                bool ready;
                switch (co.m_wait)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && Time.time >= co.m_resumeTime - 1e-5f; break;
                    case Coroutine other: ready = !endOfFrame && other.m_done; break;
                    default: ready = !endOfFrame && Time.frameCount > co.m_yieldFrame; break;
                }
                if (ready) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay) => s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.transform.Walk().Select(t => t.gameObject).ToList();
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c.m_enableCalled) { c.m_enableCalled = false; Call(c, "OnDisable"); }
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c.m_awoken) Call(c, "OnDestroy");
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.transform.m_parent = null;
                foreach (var g in all)
                {
                    g.m_destroyed = true;
                    g.m_activeInHierarchy = false;
                    foreach (var c in g.m_components) { c.m_destroyed = true; s_components.Remove(c); }
                    s_objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole game object, whereas Unity
                // refuses to destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c.m_enableCalled) { c.m_enableCalled = false; Call(c, "OnDisable"); }
                if (c.m_awoken) Call(c, "OnDestroy");
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                s_components.Remove(c);
            }
            else obj.m_destroyed = true;
            foreach (var co in s_coroutines)
                if (co.m_owner.m_destroyed) co.m_done = true;
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            Build(() =>
            {
                root = CopyTree(src, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component sc)
                    {
                        CopyFields(sc, pair.Value, map, 0);
                        if (sc is Behaviour sb) ((Behaviour)pair.Value).enabled = sb.enabled;
                    }
                }
                root.name = src.name + "(Clone)";
                root.transform.localScale = src.transform.localScale;
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
                else if (parent == null || worldStays) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
                else { root.transform.localPosition = src.transform.localPosition; root.transform.localRotation = src.transform.localRotation; }
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_activeSelf = src.m_activeSelf;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_components)
                if (!(c is Transform) && !c.m_destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (var child in src.transform.m_children)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Assembly s_engine = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == s_engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (!engineType && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, depth + 1));
                }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x =>
                        x.Target is Object target && map.TryGetValue(target, out var mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, x.Method) : x).ToArray());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return arr;
            }
            Type type = v.GetType();
            if (type.IsValueType || depth > 10) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(CloneValue(x, map, depth));
                return list;
            }
            if (type.IsSerializable || type.IsDefined(typeof(SerializableAttribute)))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map, depth);
                return copy;
            }
            return v;
        }

        // ---------------------------------------------------------------- frame loop

        /// <summary>One frame: Start, fixed steps with physics, Update, coroutines, LateUpdate,
        /// end of frame, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (var action in s_later.ToArray()) { s_later.Remove(action); action(); }
            foreach (var c in AllComponents(true))
            {
                if (!(c is MonoBehaviour) || !c.m_enableCalled || c.m_started || c.m_destroyed) continue;
                c.m_started = true;
                if (Call(c, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                s_inFixedUpdate = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                s_inFixedUpdate = false;
            }
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            foreach (var item in s_destroyQueue.ToArray())
            {
                if (item.Value > Time.time + 1e-5f) continue;
                s_destroyQueue.Remove(item);
                if (!item.Key.m_destroyed) DestroyNow(item.Key);
            }
            Input.EndFrame();
            if (s_pendingScene != null) LoadPending();
            // Prefs are written to the file at the end of every frame that changed a value,
            // whereas Unity writes them to disk only on PlayerPrefs.Save or when the application
            // quits.
            PlayerPrefs.Save();
        }

        static void Broadcast(string method)
        {
            foreach (var c in AllComponents(true))
                if (c.m_started && c.m_enableCalled && !c.m_destroyed) Call(c, method);
        }

        internal static void RequestScene(object scene) => s_pendingScene = scene;

        static void LoadPending()
        {
            string name = s_pendingScene as string ?? s_buildScenes[(int)s_pendingScene];
            s_pendingScene = null;
            if (Array.IndexOf(s_buildScenes, name) < 0) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in s_objects.Where(g => g.transform.parent == null && !g.m_keepOnLoad).ToArray()) DestroyNow(go);
            s_destroyQueue.RemoveAll(p => p.Key.m_destroyed);
            s_activeScene = name;
            Debug.Log($"Scene loaded: {name}");
            Build(() => s_sceneBuilder?.Invoke(name));
        }

        /// <summary>Forgets every object and queued work; used between tests and before a start.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            s_objects.Clear(); s_components.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear(); s_deferred.Clear(); s_later.Clear();
            s_pendingScene = null;
            QuitRequested = false;
            Time.Reset();
            Input.EndFrame();
        }
    }

    public static class Time
    {
        static float s_time, s_deltaTime, s_unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float time => EngineHost.s_inFixedUpdate ? fixedTime : s_time;
        public static float deltaTime => EngineHost.s_inFixedUpdate ? fixedDeltaTime : s_deltaTime;
        public static float unscaledTime => s_unscaledTime;

        internal static void Advance()
        {
            frameCount++;
            // Every frame advances exactly 1/60 s of unscaled time and timeScale/60 s of game
            // time, so deltaTime never varies with load as Unity's does. For example, at timeScale
            // 0.5 game time grows by about 0.0083 s a frame while unscaledTime still grows by
            // about 0.0167 s.
            s_deltaTime = timeScale / 60f;
            s_time += s_deltaTime;
            s_unscaledTime += 1f / 60f;
        }

        internal static void Reset() { s_time = s_deltaTime = s_unscaledTime = 0; fixedTime = 0; frameCount = 0; timeScale = 1; }
    }

    /// <summary>Fed by the start: the primary pointer and keys, read by the game as the frame runs.</summary>
    public static class Input
    {
        static readonly bool[] s_mouse = new bool[3], s_mousePrev = new bool[3];
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysPrev = new HashSet<KeyCode>();
        /// <summary>
        /// This property can be set so the host can feed the pointer position, whereas in Unity it
        /// is read-only and comes from the real device.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(int button, bool down) => s_mouse[button] = down;
        public static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }

        public static bool GetMouseButton(int button) => s_mouse[button];
        public static bool GetMouseButtonUp(int button) => !s_mouse[button] && s_mousePrev[button];
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key) && !s_keysPrev.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_keys.Contains(key) && s_keysPrev.Contains(key);

        internal static void EndFrame()
        {
            Array.Copy(s_mouse, s_mousePrev, 3);
            s_keysPrev.Clear();
            s_keysPrev.UnionWith(s_keys);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1080 by 1920 portrait screen that only a test changes, whereas in
        /// Unity these values are read-only and report the real window.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public static class Application
    {
        /// <summary>
        /// The platform is always Android unless a test sets it, whereas Unity reports the platform
        /// actually running. persistentDataPath here is the working directory, not Unity's per-app
        /// data folder.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = ".";
        public static int targetFrameRate = -1;
        /// <summary>
        /// Nothing is opened here; the URL is only logged.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>
        /// Quit only logs and raises QuitRequested, and frames keep running until the host stops
        /// calling EngineHost.Frame, whereas a Unity player shuts down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => EngineHost.LogException(e, null, "");
    }

    /// <summary>Kept in a text file (one "type|key|value" line each), saved at the end of a frame
    /// that changed it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        static string s_file;
        static bool s_dirty;

        public static void Load(string file)
        {
            s_file = file;
            s_values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('|');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
                s_values[key] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                              : parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        public static void Save()
        {
            if (!s_dirty || s_file == null) return;
            s_dirty = false;
            File.WriteAllLines(s_file, s_values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "|" + Uri.EscapeDataString(p.Key) + "|" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        static void Set(string key, object value) { s_values[key] = value; s_dirty = true; }
        static T Get<T>(string key, T defaultValue) => s_values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void DeleteAll() { s_values.Clear(); s_dirty = true; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) => s_assets[path] = asset;
        /// <summary>
        /// Load finds only assets that were handed to Register, not anything from the project's
        /// Resources folders. A path that was never registered gives null, as in Unity.
        /// </summary>
        public static Object Load(string path) => s_assets.TryGetValue(path, out var a) ? a : null;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        public int value;
        public static void AddLayer(int layer, string name) => s_layers[name] = layer;
        public static int NameToLayer(string name) => s_layers.TryGetValue(name, out int l) ? l : -1;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The build list and the start's builder that makes a scene's objects by name.</summary>
        public static void SetBuildSettings(string[] scenes, Action<string> builder)
        {
            EngineHost.s_buildScenes = scenes;
            EngineHost.s_sceneBuilder = builder;
        }

        public static void LoadScene(string name) => EngineHost.RequestScene(name);
        public static void LoadScene(int buildIndex) => EngineHost.RequestScene(buildIndex);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.s_activeScene, buildIndex = Array.IndexOf(EngineHost.s_buildScenes, EngineHost.s_activeScene) };
    }
}
