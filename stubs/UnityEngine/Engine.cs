// Stand-in for Unity's player loop: object lifetime and messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, Destroy at the end of the frame, Instantiate,
// scenes and Time. The host calls Engine.RunFrame once a frame; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string methodName; public float dueTime, repeatRate; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> sceneLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static readonly List<SceneData> pendingScenes = new List<SceneData>();
        internal static SceneData activeScene, buildingScene;
        internal static Scene DontDestroyScene = new Scene(new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true });

        /// <summary>Scene names in build order (index 0 is the first scene).</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        /// <summary>Called with a scene's name while it loads; creates what the scene holds.</summary>
        public static Action<string> SceneContent;
        /// <summary>Assemblies of game scripts, whose fields Instantiate copies by Unity's serialization rules.</summary>
        public static readonly HashSet<Assembly> ScriptAssemblies = new HashSet<Assembly>();
        internal static Action PhysicsStep;
        internal static bool inEndOfFrame;

        static Engine() { Reset(); }

        internal static Scene SceneForNewObjects { get { return new Scene(buildingScene ?? activeScene); } }

        /// <summary>Destroys every object and scene and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); sceneLoads.Clear(); pendingScenes.Clear();
            loadedScenes.Clear();
            activeScene = new SceneData { name = "", buildIndex = -1, loaded = true };
            loadedScenes.Add(activeScene);
            Time.Reset();
            Input.Reset();
        }

        internal static IEnumerable<GameObject> AllSceneObjects() { return objects.Where(g => !g.destroyed && g.scene.IsLive); }

        internal static void Register(GameObject go) { objects.Add(go); }

        // ---- lifetime -------------------------------------------------------------------------------------------
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Call(mb, "OnDisable", null);
            }
        }

        static IEnumerable<GameObject> LiveSubtree(GameObject go)
        {
            if (!go.activeSelf) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in LiveSubtree(c.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in LiveSubtree(go).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && g.activeInHierarchy) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                Sleep(mb);
                mb.StopAllCoroutines();
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) foreach (GameObject g in LiveSubtree(go).ToList()) Deactivate(g);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (value) Wake(mb);
            else Sleep(mb);
        }

        internal static void MarkForDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
        internal static void DestroyLater(Object obj, float time) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, time)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Sleep(mb);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy a Transform; destroy its GameObject instead");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Sleep(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) Call(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- messages -------------------------------------------------------------------------------------------
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named method on the behaviour, as a Unity message; returns false when it has none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = (value != null ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                // Any message whose method returns IEnumerator starts as a coroutine here, Update
                // included. Unity does this only for Start and a few event messages.
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine, name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static void Broadcast(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && filter(mb) && mb.isActiveAndEnabled) Call(mb, message, null);
        }

        // ---- coroutines and Invoke ------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void CoroutineEnded(Coroutine c)
        {
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready(endOfFrame)) c.Resume();
        }

        static void RunInvocations()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.invocations.Count == 0 || !mb.gameObject.activeInHierarchy) continue;
                foreach (Invocation i in mb.invocations.ToArray())
                {
                    if (i.dueTime > Time.time || !mb.invocations.Contains(i)) continue;
                    if (i.repeatRate > 0f) i.dueTime += i.repeatRate;
                    else mb.invocations.Remove(i);
                    Call(mb, i.methodName, null);
                }
            }
        }

        // ---- scenes ---------------------------------------------------------------------------------------------
        internal static void QueueSceneLoad(string name, LoadSceneMode mode)
        {
            sceneLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
            // A name missing from BuildScenes still loads, with build index -1, while Unity
            // refuses to load a scene that is not in the build settings and logs an error.
            pendingScenes.Add(new SceneData { name = name, buildIndex = BuildScenes.IndexOf(name) });
        }

        /// <summary>Loads a scene at once (the host's first scene); in-game loads wait for the start of the next frame.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loadedScenes.ToArray())
                {
                    foreach (GameObject go in objects.Where(g => g.sceneValue.data == s && g.transform.parent == null).ToArray()) DestroyNow(go);
                    s.loaded = false;
                }
                loadedScenes.Clear();
            }
            SceneData scene = pendingScenes.FirstOrDefault(s => s.name == name) ?? new SceneData { name = name, buildIndex = BuildScenes.IndexOf(name) };
            pendingScenes.Remove(scene);
            scene.loaded = true;
            loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single) activeScene = scene;
            // The console line is extra output with no counterpart in Unity.
            Console.WriteLine("[scene] loaded " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            buildingScene = scene;
            try { SceneContent?.Invoke(name); }
            finally { buildingScene = null; }
            // Only sceneLoaded is raised here. Unity also raises sceneUnloaded and
            // activeSceneChanged when a single-mode load replaces scenes.
            SceneManager.RaiseSceneLoaded(new Scene(scene), mode);
        }

        /// <summary>Prints a screen change: a UI screen is an object placed directly on a canvas.</summary>
        internal static void ReportScreen(GameObject go, string change)
        {
            Transform parent = go.transform.parent;
            if (go.scene.IsLive && parent != null && parent.gameObject.components.OfType<Canvas>().Any())
                Console.WriteLine("[screen] " + go.name + " " + change);
        }

        // ---- Instantiate ----------------------------------------------------------------------------------------
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), false);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, true);
            Scene target = parent != null ? parent.gameObject.scene : SceneForNewObjects;
            root.SetScene(target);
            if (parent != null) root.transform.SetParent(parent, worldSpace && !position.HasValue);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Activate(root);
            if (root.activeInHierarchy) ReportScreen(root, "shown");
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, default(Scene)) { layer = source.layer, tag = source.tag, placeholder = source.placeholder };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            CopyFields(source.transform, go.transform, map, false);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (c is MonoBehaviour mb) behaviours.Add((MonoBehaviour)copy);
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabled = false;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject) };

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, bool remap)
        {
            for (Type t = source.GetType(); t != null && !bookkeeping.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                bool script = ScriptAssemblies.Contains(t.Assembly);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (t == typeof(Transform) && f.FieldType == typeof(Transform))) continue;
                    if (script && !IsSerialized(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, script, 0));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && IsSerializable(f.FieldType, 0);
        }

        static bool IsSerializable(Type type, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializable(type.GetElementType(), depth);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0], depth);
            if (type.IsValueType && type.Namespace == "UnityEngine") return true;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type)) return true;
            return depth < 7 && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool script, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                // Each UnityEvent comes out as a new, empty instance, so listeners set on the
                // original don't carry over. Unity's Instantiate copies the persistent listeners.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, script, depth + 1), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map, script, depth + 1));
                    return newList;
                case IDictionary dict when !script:
                    var newDict = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dict) newDict[entry.Key] = entry.Value;
                    return newDict;
            }
            Type type = value.GetType();
            // Past a nesting depth of 7, a script value is shared rather than copied, while
            // Unity's serialization goes down 10 levels.
            if (type.IsPrimitive || type.IsEnum || !script || depth > 7 || value is Delegate) return value;
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            object inner = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && IsSerialized(f)) f.SetValue(inner, CopyValue(f.GetValue(value), map, true, depth + 1));
            return inner;
        }

        // ---- the frame --------------------------------------------------------------------------------------------
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                // An object destroyed before its first frame (in its Awake) gets no Start, as in Unity.
                if (!mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled && !destroyQueue.Contains(mb) && !destroyQueue.Contains(mb.gameObject))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
        }

        /// <summary>Runs one frame of the player loop at the frame rate the game set.</summary>
        public static void RunFrame()
        {
            // A load asked for in the last frame, or by input between frames, happens before this frame's time passes.
            while (sceneLoads.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> load = sceneLoads[0];
                sceneLoads.RemoveAt(0);
                LoadScene(load.Key, load.Value);
            }
            Time.Advance();
            RunStarts();
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times a
            // frame, paced by the fixed timestep.
            Broadcast("FixedUpdate", mb => mb.started);
            PhysicsStep?.Invoke();
            Broadcast("Update", mb => mb.started);
            RunCoroutines(false);
            RunInvocations();
            Broadcast("LateUpdate", mb => mb.started);
            // OnGUI is sent once per frame here, while Unity sends it once for each GUI event, so
            // at least a layout pass and a repaint pass each frame.
            Broadcast("OnGUI", mb => mb.started);
            GUI.EndFrame();
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            foreach (KeyValuePair<Object, float> pair in timedDestroys.ToArray())
                if (pair.Value <= Time.time) { timedDestroys.Remove(pair); MarkForDestroy(pair.Key); }
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly IEnumerator routine;
        object waitingOn;
        float resumeTime;
        int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal void Stop()
        {
            done = true;
            Engine.CoroutineEnded(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (owner.destroyed) { Stop(); return false; }
            if (waitingOn is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || lastFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeTime;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Resume()
        {
            lastFrame = Time.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || done) { if (!done) Stop(); return; }
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            else if (waitingOn is IEnumerator nested && !(waitingOn is CustomYieldInstruction))
                waitingOn = Engine.StartCoroutine(owner, nested, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows the simulated clock, unlike Unity, where this is wall-clock time since the
        /// player started.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance()
        {
            // Every frame lasts exactly 1 / targetFrameRate, or 1/60 s when no rate is set,
            // whatever real time passes. At 30 fps and timeScale 0.5, unscaledDeltaTime is about
            // 0.0333 and deltaTime about 0.0167. Unity measures the real frame time instead.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            unscaledDeltaTime = 1f / rate;
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
            frameCount++;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal class SceneData
    {
        public string name;
        public int buildIndex;
        public bool loaded;
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        internal bool IsLive { get { return data != null && data.loaded; } }
        public string name { get { return data?.name; } }
        public bool isLoaded { get { return IsLive; } }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object other) { return other is Scene s && s.data == data; }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
        public static Scene GetSceneByName(string name) { return new Scene(Engine.loadedScenes.Concat(Engine.pendingScenes).FirstOrDefault(s => s.name == name)); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName)) Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
            else Engine.QueueSceneLoad(sceneName, mode);
        }
    }
}
