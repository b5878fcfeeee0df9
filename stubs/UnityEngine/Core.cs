// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): plain and headless, no rendering. The frame loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Anything other than a GameObject or component comes back as the same instance here,
            // whereas Unity's Instantiate copies any object.
            if (go == null) return original;
            GameObject copy = go.CloneTree(null, new Dictionary<object, object>());
            copy.name = go.name + "(Clone)";
            copy.RunCloneLifecycle();
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root().gameObject.keepOnLoad = true;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool registered;
        internal bool keepOnLoad;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (register) Engine.Register(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return registered && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (value)
            {
                foreach (Transform t in transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy && !before.Contains(t.gameObject)) t.gameObject.Enabled();
            }
            else
            {
                foreach (GameObject g in before) g.Disabled();
            }
        }

        internal void Enabled()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Activate(b);
        }
        internal void Disabled()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Deactivate(b);
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b) Engine.Added(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // A stand-in component that a scene or prefab would hold is added blank when missing.
            if (type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (Transform t in transform.SelfAndDescendants())
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is T x && !c.destroyed) list.Add(x);
            return list.ToArray();
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false here, whereas
        /// Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string value) { return tag == value; }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so a missing receiver passes silently even with
            // RequireReceiver, which in Unity logs an error.
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.CallMessage(b, methodName, value);
        }

        public static GameObject Find(string name)
        {
            GameObject found = null;
            bool exists = false;
            foreach (GameObject go in Engine.Objects)
            {
                if (go.name != name || go.destroyed) continue;
                exists = true;
                if (go.activeInHierarchy) { found = go; break; }
            }
            // What a scene would hold but the placeholder scene does not gets a blank root object.
            if (found == null && !exists) found = new GameObject(name);
            return found;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyLocal(transform);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            if (parent != null) copy.transform.SetParentRaw(parent);
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(copy.transform, map);
            if (parent == null)
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) Engine.CopyFields(src, (Component)pair.Value, map);
            return copy;
        }

        internal void RunCloneLifecycle()
        {
            foreach (Transform t in transform.SelfAndDescendants()) Engine.Register(t.gameObject);
            foreach (Transform t in transform.SelfAndDescendants())
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>()) Engine.Added(b);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        internal override string GetName() { return owner.name; }
        internal override void SetName(string value) { owner.name = value; }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public bool CompareTag(string value) { return owner.CompareTag(value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it runs no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // As in Unity, the world position and scale stay where they were.
                Vector3 pos = position, scale = lossyScale;
                // Only position and scale are restored, not rotation, whereas Unity's parent
                // assignment keeps the world rotation as well.
                SetParentRaw(value);
                position = pos;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        internal void SetParentRaw(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localEulerAngles = other.localEulerAngles;
        }

        internal Transform Root() { return parentTransform == null ? this : parentTransform.Root(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.SelfAndDescendants()) yield return t;
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                Vector3 p = parentTransform.lossyScale;
                // Parent rotation plays no part in the world position here, unlike Unity, which
                // rotates the local offset by it.
                return parentTransform.position + new Vector3(p.x * localPosition.x, p.y * localPosition.y, p.z * localPosition.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 p = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(Div(d.x, p.x), Div(d.y, p.y), Div(d.z, p.z));
            }
        }

        public Vector3 eulerAngles
        {
            // Angles just add up per axis, which matches Unity's composed rotation only for turns
            // about one shared axis.
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        // Moves by v world units along the object's own axes (its turn about z).
        public void Translate(Vector3 v)
        {
            // Only the object's own z angle is used and parents are ignored, whereas Unity's
            // Translate uses the full world rotation. Rounding cos and sin to six places makes 90°
            // give a cos of exactly 0, so (1,0,0) moves by (0,1,0).
            double a = localEulerAngles.z * Math.PI / 180.0;
            float c = (float)Math.Round(Math.Cos(a), 6), s = (float)Math.Round(Math.Sin(a), 6);
            position += new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        /// <summary>
        /// Only a direct child's exact name matches; unlike in Unity, a path such as "a/b" is not
        /// walked.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children)
                if (c.name == n && !c.destroyed) return c;
            // A child that the scene would hold is created blank when missing.
            var go = new GameObject(n, gameObject.registered);
            go.transform.SetParentRaw(this);
            return go.transform;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waitUntil;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
