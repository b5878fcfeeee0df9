// Stand-in for Unity's runtime services: time, input, logging, application, resources, player
// prefs, audio, rendering and animation records, plain physics and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
        public static float realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset() { timeScale = 1f; deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
        internal static void BeginFrame(float dt)
        {
            // Real time advances by the same fixed step as game time, before scaling, unlike
            // Unity, which reads the wall clock.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Escape, F5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input set by the host for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> keys = new HashSet<string>();
        static bool mouseDown;
        public static Touch[] touches { get; private set; } = new Touch[0];

        public static void PressKey(string name) { keys.Add(name.ToLowerInvariant()); }
        public static void PressMouse() { mouseDown = true; }
        public static void SetTouches(params Touch[] t) { touches = t; }
        internal static void Clear() { keys.Clear(); mouseDown = false; touches = new Touch[0]; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return keys.Contains(name.ToLowerInvariant()); }
        /// <summary>
        /// Only button 0 can ever read as pressed; the host has no way to press any other.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    public enum SystemLanguage
    {
        English, Korean, Japanese, ChineseTraditional, Portuguese, German, Russian, Vietnamese, Spanish,
        Italian, Turkish, SerboCroatian, French, Unknown
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string identifier = "com.example.hero";
        public static string version = "1.0";
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        /// <summary>
        /// Only prints and sets a flag for the host to stop on; nothing quits here, unlike Unity.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Application] Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
    }

    public enum SleepTimeout { NeverSleep = -1 }
    public static class Screen { public static SleepTimeout sleepTimeout; }
    /// <summary>
    /// The same value on every run and host, unlike Unity, where it differs by device.
    /// </summary>
    public static class SystemInfo { public static string deviceUniqueIdentifier => "headless-device"; }
    public static class Handheld { public static void Vibrate() { Console.WriteLine("[Handheld] Vibrate"); } }

    public class TextAsset : Object { public string text { get; internal set; } }
    public class Texture : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    /// <summary>Reads src/Resources, copied beside the assemblies.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static Object Asset(string file)
        {
            if (cache.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // Textures and clips carry only a name, and a prefab file yields an empty object
                // with the file's name, not the saved contents that Unity's Resources.Load gives.
                case ".txt": case ".csv": case ".bytes": o = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
                case ".png": o = new Texture { name = name }; break;
                case ".ogg": case ".wav": o = new AudioClip { name = name }; break;
                case ".prefab": o = new GameObject(name, false); break;
                default: return null;
            }
            cache[file] = o;
            return o;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string prefix = Path.GetFileName(full) + ".";
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!Path.GetFileName(file).StartsWith(prefix) || Path.GetFileName(file).Length <= prefix.Length) continue;
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
                Object o = Asset(file);
                if (o != null && type.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(Asset).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
        }
    }

    /// <summary>A key-value store kept in a plain text file whose path the host sets.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path = "PlayerPrefs.txt";

        public static string FilePath
        {
            get { return path; }
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Save()
        {
            File.WriteAllLines(path, Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        public static IEnumerable<KeyValuePair<string, string>> All => Values.OrderBy(p => p.Key, StringComparer.Ordinal);
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// Each write saves the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        /// <summary>
        /// Playback does nothing in this stub.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Material
    {
        public Texture mainTexture;
        public void SetTextureOffset(string name, Vector2 offset) { }
    }

    public struct Bounds { public Vector3 size; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material[] materials => new[] { material };
        /// <summary>
        /// Size is the lossy scale, not the mesh's extent as in Unity.
        /// </summary>
        public Bounds bounds => new Bounds { size = transform.lossyScale };
    }

    public class AnimationState { public float speed = 1f; }

    /// <summary>Clips are art: Play records the clip asked for; a clip counts as playing until it is stopped.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly HashSet<string> playing = new HashSet<string>();
        public string lastPlayed;
        public bool isPlaying => playing.Count > 0;
        public bool IsPlaying(string name) { return playing.Contains(name); }
        public bool Play() { return Play("default"); }
        public bool Play(string name) { lastPlayed = name; playing.Add(name); return true; }
        public void Stop(string name) { playing.Remove(name); }
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit { public Collider collider; }

    /// <summary>Maps screen points to world points one to one.</summary>
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        /// <summary>
        /// Gives whichever camera FindObjectOfType finds, not only one tagged MainCamera as Unity
        /// requires.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, new Vector3(0, 0, 1)); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public class Collider : Component { }
    public class Collider2D : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        internal Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    /// <summary>Plain physics in world units; triggers on box overlap (centre position, size lossy scale).</summary>
    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() { touching.Clear(); }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col) list.Add(col);
            return list;
        }

        internal static bool Holds(Transform t, float x, float y)
        {
            Vector3 p = t.position, s = t.lossyScale;
            return Math.Abs(x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(y - p.y) <= Math.Abs(s.y) / 2;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position, sa = a.transform.lossyScale, pb = b.transform.position, sb = b.transform.lossyScale;
            return Math.Abs(pa.x - pb.x) < (Math.Abs(sa.x) + Math.Abs(sb.x)) / 2 && Math.Abs(pa.y - pb.y) < (Math.Abs(sa.y) + Math.Abs(sb.y)) / 2;
        }

        static bool HasBody(Collider c) { return c.gameObject.components.Any(x => x is Rigidbody); }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Rigidbody rb in go.components.OfType<Rigidbody>())
                {
                    rb.velocity += rb.force / rb.mass * dt;
                    rb.force = Vector3.zero;
                    if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                    rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
                    if (rb.velocity != Vector3.zero) go.transform.position += rb.velocity * dt;
                }
            }
            List<Collider> cols = ActiveColliders();
            touching.RemoveWhere(p => !cols.Contains(p.Item1) || !cols.Contains(p.Item2));
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!HasBody(a) && !HasBody(b)) continue;
                    bool now = Overlap(a, b);
                    // Every overlap of two colliders with a body on either side counts as a
                    // trigger entry and only OnTriggerEnter is sent, unlike Unity, which needs
                    // isTrigger for trigger messages and also sends OnTriggerStay and
                    // OnTriggerExit. A pair is dropped from touching once apart, so it can enter
                    // again.
                    if (now && touching.Add((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (!now) touching.Remove((a, b));
                }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // Direction, maxDistance and layerMask are ignored: the hit is the first active
            // collider whose box holds the ray's origin in x and y.
            Collider c = ActiveColliders().FirstOrDefault(x => Holds(x.transform, ray.origin.x, ray.origin.y));
            hit = new RaycastHit { collider = c };
            return c != null;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask, float minDepth, float maxDepth)
        {
            // The layer mask and depth range are ignored.
            return Engine.ActiveComponents<Collider2D>().FirstOrDefault(c => Physics.Holds(c.transform, point.x, point.y));
        }
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>The Android bridge: each call prints the call it stands for.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is Delegate ? "runnable" : "\"" + a + "\"")) + ")");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
