// Stand-in for the Unity player loop: lifecycle calls, coroutines, Invoke timers, fixed steps,
// destruction and scene loading, driven one frame at a time by the host (stubs/Player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class InvokeTimer { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;
        static string pendingLevel;
        static float fixedAccumulator;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Clears the whole world, as a fresh start of the player.</summary>
        public static void Reset(int seed)
        {
            foreach (GameObject go in Objects.ToList()) DestroyNow(go);
            Objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear();
            invokes.Clear(); destroyQueue.Clear(); scenes.Clear(); methodCache.Clear();
            pendingLevel = null; loading = false; fixedAccumulator = 0; QuitRequested = false;
            Time.Reset(); Input.Clear(); Physics.Reset(); Application.loadedLevelName = string.Empty;
            Random.InitState(seed);
            foreach (Action reset in StaticResets) reset();
        }

        /// <summary>Stand-ins that keep static state (singletons of plug-ins) register a reset here.</summary>
        internal static readonly List<Action> StaticResets = new List<Action>();

        /// <summary>A prefab: an object kept out of the scene, copied by Instantiate.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name, false); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in Objects.ToList())
                if (!go.transform.Root().gameObject.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (MonoBehaviour b in pendingAwake.ToList())
                if (b.gameObject.activeInHierarchy) Activate(b);
            pendingAwake.Clear();
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        internal static void Register(GameObject go)
        {
            if (go.registered) return;
            go.registered = true;
            Objects.Add(go);
        }

        internal static void Added(MonoBehaviour b)
        {
            if (!b.gameObject.registered) return;
            behaviours.Add(b);
            if (loading) pendingAwake.Add(b);
            else if (b.gameObject.activeInHierarchy) Activate(b);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.gameObject.registered || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour b)
        {
            if (!b.awoken) return;
            coroutines.RemoveAll(c => c.owner == b);
            if (b.enabled) Call(b, "OnDisable");
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

        /// <summary>One frame of 1/60 s: Start, Update, coroutines and timers, fixed steps, LateUpdate.</summary>
        public static void Frame()
        {
            // Each frame lasts exactly 1/60 s of game time, scaled by timeScale, whatever the
            // host's real time, unlike Unity, which measures each real frame.
            Time.BeginFrame(1f / 60f);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b) && b.started) Call(b, "Update");
            RunCoroutines();
            RunInvokes();
            // Fixed steps run after Update, coroutines and Invoke timers, unlike Unity, where
            // FixedUpdate and physics come before Update. With timeScale 1 and the default 0.02 s
            // step, the accumulator goes 0.0167, 0.0333, 0.03, 0.0267, 0.0233, 0.02, so one step
            // runs on five frames of every six and none on the first.
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (Runs(b) && b.started) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b) && b.started) Call(b, "LateUpdate");
            EndOfFrame();
            Input.Clear();
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadSceneNow(level);
            }
        }

        internal static void QueueDestroy(Object o) { if (o != null) destroyQueue.Add(o); }

        /// <summary>
        /// A destroyed behaviour gets OnDisable if it was running, but this stub never sends
        /// OnDestroy, unlike Unity, which calls OnDestroy on each destroyed behaviour that has
        /// awoken.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    GameObject g = t.gameObject;
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour b && Runs(b)) Deactivate(b);
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    Objects.Remove(g);
                }
                go.transform.SetParentRaw(null);
                behaviours.RemoveAll(b => b.destroyed);
                coroutines.RemoveAll(c => c.owner.destroyed);
                invokes.RemoveAll(i => i.owner.destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && Runs(b)) Deactivate(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || routine == null) return null;
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            // Any other yielded value, a nested routine or a Coroutine included, resumes on the
            // next frame, unlike Unity, which waits for a nested coroutine to finish and gives
            // WaitForEndOfFrame and WaitForFixedUpdate their own timing.
            co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : -1f;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.waitUntil < 0 || Time.time >= co.waitUntil) Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.time || i.owner.destroyed) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methodCache[key] = m;
            return m;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            object result = Invoke(b, m, null);
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        /// <summary>Calls the named method of the behaviour, with the value when it takes one.</summary>
        internal static bool CallMessage(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = value != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0)
                                         : FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return false;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { value == null ? (p.IsValueType ? Activator.CreateInstance(p) : null) : ConvertArg(value, p) };
            }
            object result = Invoke(b, m, args);
            if (result is IEnumerator routine) StartCoroutine(b, routine);
            return true;
        }

        /// <summary>The player's button or event: the method on the object's behaviours, public or not.</summary>
        public static bool Call(GameObject go, string method, object arg)
        {
            bool found = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                found |= CallMessage(b, method, arg);
            return found;
        }

        public static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            foreach (GameObject go in Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && !c.destroyed) yield return t;
        }

        static object ConvertArg(object value, Type type)
        {
            if (value is string s && type != typeof(string) && type != typeof(object))
            {
                if (type == typeof(bool)) return bool.Parse(s);
                return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>OnApplicationPause to every active behaviour, as the engine sends it.</summary>
        public static void SendPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b)) CallMessage(b, "OnApplicationPause", paused);
        }

        /// <summary>The first active object of that name, without making a placeholder.</summary>
        public static GameObject FindActive(string name)
        {
            return Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // ---- Instantiate ----

        internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool standIn = src.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // For types outside the stubs, public fields are copied even when marked
                    // NonSerialized, unlike Unity's Instantiate, which leaves those at their
                    // defaults; fields of stub types are all copied, private ones included.
                    if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    f.SetValue(dst, v);
                }
            }
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
        }
    }
}
