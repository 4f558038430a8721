// Stand-in for Unity's animation, effects, sound, camera, renderers and downloads: Animator (parameters, a state per
// layer whose time runs on), override controllers and clips, ParticleSystem timers, AudioSource state, Camera's
// pinhole projection, Renderer/Material/Shader/Mesh as plain state, WWW (real file and HTTP reads), AssetBundle.
// Nothing is drawn or heard. Animator and ParticleSystem advance once a frame in the physics step (Physics.cs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // ---- animation ----------------------------------------------------------------------------------------------
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    /// <summary>Blank clips (placeholder art) last one second.</summary>
    public class AnimationClip : Object
    {
        public float length { get; } = 1f;
    }

    /// <summary>A blank controller (placeholder art) holds no clips.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
        internal virtual AnimationClip ClipFor(string name) { return null; }
    }

    /// <summary>Replaces the base controller's clips by original clip name.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get { return ClipFor(name); } set { overrides[name] = value; } }
        internal override AnimationClip ClipFor(string name)
        {
            return overrides.TryGetValue(name, out AnimationClip c) && c != null ? c : runtimeAnimatorController?.ClipFor(name);
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public int fullPathHash { get { return hash; } }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.Hash(name) == hash; }
    }

    /// <summary>Layers hold the state last played on them (no transitions: a Play switches at once) and the seconds
    /// spent in it; a state's clip is the controller's clip of the state's name. Layers come into being when
    /// played or weighted; layerCount counts up to the highest one.</summary>
    public class Animator : Behaviour, IFrameStep
    {
        static readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, int> states = new Dictionary<int, int>();
        Dictionary<int, float> stateTimes = new Dictionary<int, float>();
        Dictionary<int, float> weights = new Dictionary<int, float>();

        public Animator() { Physics.Hook(); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>The functions that its clip's animation events call, in order, comma-separated (a blank placeholder has no clip,
        /// so the host gives a prefab's). One is sent to its object each frame that it runs: an event that stops the animator
        /// (speed 0) holds the next back until it runs again.</summary>
        public string events = "";
        int eventsSent;
        public AnimatorUpdateMode updateMode { get; set; }
        public int layerCount { get { return 1 + states.Keys.Concat(weights.Keys).DefaultIfEmpty(0).Max(); } }

        internal static int Hash(string name)
        {
            int h = name.GetHashCode();
            stateNames[h] = name;
            return h;
        }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public bool IsInTransition(int layerIndex) { return false; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(Hash(stateName), layer, normalizedTime);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            layer = Math.Max(layer, 0);
            bool same = states.TryGetValue(layer, out int current) && current == stateNameHash;
            states[layer] = stateNameHash;
            if (!float.IsNegativeInfinity(normalizedTime)) stateTimes[layer] = normalizedTime * Length(layer);
            else if (!same) stateTimes[layer] = 0f;
        }

        AnimationClip Clip(int layer)
        {
            if (runtimeAnimatorController == null || !states.TryGetValue(layer, out int h) || !stateNames.TryGetValue(h, out string name)) return null;
            return runtimeAnimatorController.ClipFor(name);
        }
        float Length(int layer) { return Clip(layer)?.length ?? 1f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = Length(layerIndex);
            stateTimes.TryGetValue(layerIndex, out float t);
            states.TryGetValue(layerIndex, out int h);
            return new AnimatorStateInfo { hash = h, length = length, normalizedTime = t / length };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = Clip(layerIndex);
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }

        public void Update(float deltaTime)
        {
            foreach (int layer in stateTimes.Keys.ToArray()) stateTimes[layer] += deltaTime * speed;
        }
        public void Rebind()
        {
            parameters.Clear();
            states.Clear();
            stateTimes.Clear();
            weights.Clear();
        }
        void IFrameStep.FrameStep()
        {
            if (!enabled) return;
            Update(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            if (speed <= 0 || events.Length == 0) return;
            string[] names = events.Split(',', StringSplitOptions.RemoveEmptyEntries);
            if (eventsSent < names.Length) gameObject.SendMessage(names[eventsSent++], null, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Legacy animation: blank prefabs give it no clip, so Play has nothing to play (false, as in Unity).</summary>
    public class Animation : Behaviour
    {
        public bool Play() { return false; }
    }

    // ---- particles ----------------------------------------------------------------------------------------------
    /// <summary>Keeps play state and the time played (Unity's defaults: 5 s, looping, plays when its object becomes
    /// active); a system that doesn't loop stops once its duration has passed. No particles are made.</summary>
    public class ParticleSystem : Component, IFrameStep
    {
        bool playing, paused;
        float elapsed, duration = 5f, simulationSpeed = 1f;
        bool loop = true;
        MinMaxCurve startRotationY;
        int lastStep = -2, touched = int.MinValue;

        public ParticleSystem() { Physics.Hook(); }

        public bool isPlaying { get { return playing; } }
        public MainModule main { get { return new MainModule(this); } }

        IEnumerable<ParticleSystem> Tree(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play()
        {
            foreach (ParticleSystem ps in Tree(true))
            {
                ps.touched = Time.frameCount;
                if (ps.playing) continue;
                if (!ps.paused) ps.elapsed = 0f;
                ps.playing = true;
                ps.paused = false;
            }
        }
        public void Stop()
        {
            foreach (ParticleSystem ps in Tree(true))
            {
                ps.touched = Time.frameCount;
                ps.playing = ps.paused = false;
            }
        }
        public void Clear() { }  // there are no live particles to remove
        /// <summary>Runs the systems on by t seconds and leaves them paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Tree(withChildren))
            {
                ps.touched = Time.frameCount;
                if (restart) ps.elapsed = 0f;
                ps.elapsed += t * ps.simulationSpeed;
                ps.playing = false;
                ps.paused = true;
            }
        }

        void IFrameStep.FrameStep()
        {
            // Play on awake: its object has just become active and nobody has played or stopped it since.
            if (lastStep < Time.frameCount - 1 && touched <= lastStep) Play();
            lastStep = Time.frameCount;
            if (!playing) return;
            elapsed += Time.deltaTime * simulationSpeed;
            if (!loop && elapsed >= duration) playing = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.duration; } }
            public bool loop { get { return system.loop; } }
            public MinMaxCurve startRotationY { get { return system.startRotationY; } set { system.startRotationY = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { constant = constant }; }
        }
    }

    // ---- sound --------------------------------------------------------------------------------------------------
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object { }

    /// <summary>Clips are silent placeholders of length 0: a one-off Play ends at once, a looping one plays until Stop.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public bool isPlaying { get { return playing && loop && clip != null; } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }  // a one-shot doesn't touch the source's own clip or play state
    }

    // ---- camera -------------------------------------------------------------------------------------------------
    /// <summary>A perspective pinhole (60° vertical field of view) looking along its transform's forward; the screen
    /// is Screen's size, or the target texture's.</summary>
    public class Camera : Behaviour
    {
        const float fieldOfView = 60f;
        RenderTexture buffers;

        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { buffers = colorBuffer.texture; }

        Vector2 Pixels
        {
            get
            {
                Texture t = targetTexture ?? buffers;
                return t != null ? new Vector2(t.width, t.height) : new Vector2(Screen.width, Screen.height);
            }
        }
        Vector2 HalfView(float depth)
        {
            float h = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
            return new Vector2(h * Pixels.x / Pixels.y, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(p.z);
            return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            return transform.position + transform.rotation * new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Pixels.x, v.y * Pixels.y, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Pixels.x, position.y / Pixels.y, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
    }

    // ---- renderers ----------------------------------------------------------------------------------------------
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        Shader() { }
        /// <summary>Shaders aren't compiled here: any name gives its (single) named placeholder.</summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Material() { }
        internal Material(Material source)
        {
            shader = source.shader;
            properties = new Dictionary<string, object>(source.properties);
            name = source.name + " (Instance)";
        }

        public Shader shader { get; set; } = Shader.Find("Standard");
        public Color color
        {
            get { return properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white; }
            set { properties["_Color"] = value; }
        }
        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 value) { properties[propertyName + "_Offset"] = value; }
    }

    /// <summary>A renderer starts with one default material (as a prefab's would have); reading material or materials
    /// gives it its own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        Material[] shared;
        bool instanced;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        Material[] Shared { get { return shared ?? (shared = new[] { new Material { name = "Default-Material" } }); } }
        Material[] Instanced()
        {
            if (!instanced) shared = Shared.Select(m => m == null ? null : new Material(m)).ToArray();
            instanced = true;
            return shared;
        }

        public Material sharedMaterial { get { return Shared.FirstOrDefault(); } }
        public Material[] sharedMaterials { get { return (Material[])Shared.Clone(); } }
        public Material material { get { return Instanced().FirstOrDefault(); } }
        public Material[] materials { get { return (Material[])Instanced().Clone(); } }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Mesh mesh;
        public Mesh sharedMesh { get { return mesh ?? (mesh = new Mesh()); } }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }  // no trail points are recorded
    }

    /// <summary>Meshes of placeholder models hold no vertices.</summary>
    public class Mesh : Object
    {
        public int vertexCount { get { return 0; } }
    }

    public class MeshFilter : Component
    {
        Mesh meshValue;
        public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } set { meshValue = value; } }
        public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    // ---- downloads ----------------------------------------------------------------------------------------------
    /// <summary>A request read on a background task: file:// URLs and plain paths from disk, http(s) through HttpClient.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        volatile bool done;
        byte[] data;
        string errorText;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }
        WWW(string url, string cacheKey)
        {
            this.url = url;
            if (cacheKey != null && Caching.store.TryGetValue(cacheKey, out data))
            {
                done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                    data = uri.IsAbsoluteUri && (uri.Scheme == "http" || uri.Scheme == "https")
                        ? await http.GetByteArrayAsync(uri)
                        : File.ReadAllBytes(uri.IsAbsoluteUri ? uri.LocalPath : url);
                    if (cacheKey != null) Caching.store[cacheKey] = data;
                }
                catch (Exception e)
                {
                    errorText = e.Message;
                }
                done = true;
            });
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, Caching.Key(url, version)); }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? errorText : null; } }
        public string text
        {
            get
            {
                if (!done || data == null) return "";
                using (var reader = new StreamReader(new MemoryStream(data))) return reader.ReadToEnd();
            }
        }
        /// <summary>Bundle data can't be read here: a downloaded bundle is an empty placeholder named after its file.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!done || data == null) return null;
                return bundle ?? (bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) });
            }
        }
        public void Dispose() { data = null; }
    }

    /// <summary>Unity's download cache: what LoadFromCacheOrDownload fetched, by URL and version, for this run.</summary>
    public static class Caching
    {
        internal static readonly ConcurrentDictionary<string, byte[]> store = new ConcurrentDictionary<string, byte[]>();
        internal static string Key(string url, int version) { return url + "#" + version; }
        public static bool IsVersionCached(string url, int version) { return store.ContainsKey(Key(url, version)); }
    }

    /// <summary>An empty bundle (see WWW.assetBundle): it holds no assets.</summary>
    public class AssetBundle : Object
    {
        public bool Contains(string name) { return false; }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { isDone = true }; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
