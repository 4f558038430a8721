// Stand-in for Unity's services: Resources (files of 002_Gunplay/Resources copied beside the build, blank
// placeholders for art and missing prefabs), PlayerPrefs and persistentDataPath kept in a folder (GUNPLAY_DATA_DIR),
// Application, Debug on the console, Input fed by the host, Screen, JsonUtility on Newtonsoft.Json, and the
// immediate-mode GUI whose buttons the host presses by label and whose labels print when they appear.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
    }

    public class ScriptableObject : Object { }

    public class UnityException : Exception { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The Resources folder; the build copies 002_Gunplay/Resources beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>
        /// A path with no asset still gets a fresh blank placeholder of the asked type, either the
        /// prefab object or its component for GameObject and component types, while Unity returns
        /// null. Only a TextAsset with no file, or an abstract type that is not a prefab type,
        /// comes back null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out Object found) && found) return found;
            Object asset = LoadText(path, type) ?? Placeholder(path, type);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        static Object LoadText(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = textExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (file == null) return type == typeof(TextAsset) ? null : null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object)) type = MainAssetType(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefabs.Make(name, type);
                if (Prefabs.Content != null && Prefabs.Content(path, prefab)) prefab.placeholder = false;
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // Without a type Unity returns the file's main asset; here the top folder tells what kind of art it is.
        static Type MainAssetType(string path)
        {
            switch (path.Split('/')[0])
            {
                case "Image": return path == "Image/Resource/LevelUp" ? typeof(GameObject) : typeof(Texture2D); // the one prefab among the images
                case "Audio": return typeof(AudioClip);
                case "Font": return typeof(Font);
                default: return typeof(Object);
            }
        }

        /// <summary>
        /// Does nothing and returns nothing, while Unity's frees assets no longer referenced and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Blank prefabs: a GameObject named after the path, carrying the MonoBehaviour of that name where one exists,
    /// whose empty serialized fields get blank placeholders of their declared type, as the prefab's wiring would give.</summary>
    public static class Prefabs
    {
        /// <summary>Called with a missing prefab's path and its blank placeholder: the host adds there what the game needs, and
        /// returns whether it gave the prefab itself components; such a prefab holds just those and hands out no other.</summary>
        public static Func<string, GameObject, bool> Content;
        /// <summary>Which components a placeholder hands out; the host may keep back those a prefab must hold from the start.</summary>
        public static Func<Type, bool> HandsOut = type => true;

        /// <summary>Puts a scene's root object in the scene being loaded, its script's fields wired with placeholders.</summary>
        public static Component Place(string name, Type script)
        {
            var go = new GameObject(name, default(SceneManagement.Scene)) { placeholder = true };
            Component c = go.AddComponent(script);
            Fill(c, 0);
            go.SetScene(Engine.SceneForNewObjects);
            Engine.Activate(go);
            return c;
        }

        public static GameObject Make(string name, Type wanted)
        {
            var go = new GameObject(name, default(SceneManagement.Scene)) { placeholder = true };
            Type script = typeof(Component).IsAssignableFrom(wanted) && !wanted.IsAbstract && wanted != typeof(Transform) ? wanted : FindScript(name);
            if (script != null) Fill(go.AddComponent(script), 0);
            return go;
        }

        static Type FindScript(string name)
        {
            return Engine.ScriptAssemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

        /// <summary>The Inspector wires arrays and lists of engine objects element by element; their length isn't known here, so
        /// each gets this many placeholders (named field0, field1...), as many as the widest the game indexes: a toggle per Language.</summary>
        const int Wired = 10;

        /// <summary>Gives each empty serialized field of a script its placeholder.</summary>
        public static void Fill(Component component, int depth)
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (Engine.ScriptAssemblies.Contains(t.Assembly)) FillFields(component, t, component, depth);
        }

        static void FillFields(object target, Type t, Component owner, int depth)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !Engine.IsSerialized(f)) continue;
                object value = f.GetValue(target);
                if (value == null) f.SetValue(target, value = Blank(f.FieldType, f.Name, owner, depth));
                Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
                if (value is System.Collections.IList items && element != null && typeof(Object).IsAssignableFrom(element))
                {
                    if (!items.IsFixedSize) while (items.Count < Wired) items.Add(null);
                    for (int i = 0; i < items.Count; i++)
                        if (items[i] == null) items[i] = Blank(element, f.Name + i, owner, depth);
                    if (items is UI.Toggle[] toggles) foreach (UI.Toggle toggle in toggles) toggle.group = toggles;
                }
            }
        }

        // A serializable class the Inspector holds in a script (an entry of an array indexed by camp, say): its engine objects wired too.
        static bool Entry(Type type) { return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false); }

        static object Blank(Type type, string name, Component owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && Entry(type.GetElementType()) && depth < 3)
            {
                Array entries = Array.CreateInstance(type.GetElementType(), Wired);
                for (int i = 0; i < Wired; i++) entries.SetValue(Blank(type.GetElementType(), name + i, owner, depth), i);
                return entries;
            }
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), typeof(Object).IsAssignableFrom(type.GetElementType()) ? Wired : 0);
            if (Entry(type) && depth < 3)
            {
                object entry = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                FillFields(entry, type, owner, depth + 1);
                return entry;
            }
            if (!typeof(Object).IsAssignableFrom(type))
                return type.IsAbstract || type.IsInterface || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? null : Activator.CreateInstance(type, true);
            if (type.IsInstanceOfType(owner)) return owner;
            if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && owner.gameObject.GetComponents(type).FirstOrDefault() is Component beside) return beside;
            if (type == typeof(Object) || (typeof(Component).IsAssignableFrom(type) && (type.IsAbstract || depth > 2))) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(name, default(SceneManagement.Scene)) { placeholder = true };
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
                Component c = child.AddComponent(type);
                Fill(c, depth + 1);
                return c;
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != File_)
                {
                    loadedFrom = File_;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        /// <summary>
        /// Each set writes the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) ? (T)Convert.ChangeType(v, typeof(T)) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File_));
            File.WriteAllText(File_, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Application
    {
        /// <summary>Folder of saved data; GUNPLAY_DATA_DIR points it elsewhere (tests do).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GUNPLAY_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Gunplay");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host system is, while Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Settable and English by default, while Unity's is read-only and taken from the operating
        /// system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// A fixed string, while Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static bool IsQuitting { get; private set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int pixelLightCount { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable, and 1280 by 720 unless the host changes them, while Unity's are read-only and
        /// give the current window or screen size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name, while Unity returns an identifier derived from the device's
        /// hardware.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Settable and true by default, while Unity's is read-only and tells whether the player is
        /// a development build.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFieldsResolver() };
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        // JsonUtility reads and writes the serialized fields (public or [SerializeField]), not properties.
        class UnityFieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized).Cast<MemberInfo>().ToList();
            }
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, float> releaseAt = new Dictionary<KeyCode, float>();

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); releaseAt.Clear(); }

        /// <summary>The host presses a key: held for one frame, or for that many seconds of game time.</summary>
        public static void PressKey(KeyCode key, float seconds = 0f)
        {
            if (held.Add(key)) down.Add(key);
            releaseAt[key] = Time.unscaledTime + seconds;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyValuePair<KeyCode, float> pair in releaseAt.ToArray())
                if (pair.Value <= Time.unscaledTime + 1e-4f)
                {
                    releaseAt.Remove(pair.Key);
                    held.Remove(pair.Key);
                    up.Add(pair.Key);
                }
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// Gives a default Touch for any index, while Unity throws for an index not below
        /// touchCount.
        /// </summary>
        public static Touch GetTouch(int index) { return default(Touch); }

        /// <summary>
        /// Jumps straight to -1, 0 or 1 with no smoothing, and gives 0 for any other axis name.
        /// Unity eases its keyboard axes by their sensitivity and gravity, and throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
                default: return 0f;
            }
        }
        static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle(string styleName) { }
        public GUIStyleState normal { get; } = new GUIStyleState();
        public GUIStyleState hover { get; } = new GUIStyleState();
        public GUIStyleState active { get; } = new GUIStyleState();
        public GUIStyleState focused { get; } = new GUIStyleState();
        public GUIStyleState onNormal { get; } = new GUIStyleState();
        public GUIStyleState onHover { get; } = new GUIStyleState();
        public GUIStyleState onActive { get; } = new GUIStyleState();
        public GUIStyleState onFocused { get; } = new GUIStyleState();
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: a button reports a click in the frame after the host pressed its label.</summary>
    public static class GUI
    {
        static readonly HashSet<string> pressed = new HashSet<string>(), pending = new HashSet<string>();
        static readonly HashSet<string> labels = new HashSet<string>(), lastLabels = new HashSet<string>();
        public static void Press(string label) { pending.Add(label); }
        internal static bool Clicked(string label) { return pressed.Contains(label); }

        // A label prints when it appears: a text not drawn in the frame before.
        internal static void Label(string text)
        {
            if (text.Length > 0 && labels.Add(text) && !lastLabels.Contains(text)) Console.WriteLine("[gui] " + text);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            pressed.UnionWith(pending);
            pending.Clear();
            lastLabels.Clear();
            lastLabels.UnionWith(labels);
            labels.Clear();
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// True in the frame after the host pressed this exact label, whatever the style or
        /// options, while Unity's needs a mouse click on the drawn button.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
        /// <summary>
        /// Hands the text back unchanged, so nothing can be typed, while Unity returns the text as
        /// the user edited it.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
        {
            int i = Array.FindIndex(texts, GUI.Clicked);
            return i >= 0 ? i : selected;
        }
        /// <summary>
        /// These layout calls do nothing here: no space, rows or scrolling. BeginScrollView hands
        /// back the position it got, while Unity returns the scrolled one.
        /// </summary>
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
