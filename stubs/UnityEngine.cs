// Stand-in for the Unity engine's object model and frame loop: only what the game's scripts, the
// example host and the tests call. No rendering, no audio device, no collision detection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal float destroyAt = float.MaxValue;

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        public static void Destroy(Object o, float t = 0f)
        {
            if (!Gone(o))
                o.destroyAt = Math.Min(o.destroyAt, Time.time + t);
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>
        /// Casts to GameObject, so a component argument throws; Unity accepts a component and keeps
        /// its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

        // Copies the object with its children and components; references inside the copy point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n))
                            f.SetValue(c, n);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            Transform from = source.transform, to = copy.transform;
            map[source] = copy;
            map[from] = to;
            to.SetParent(parent);
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.eulerAngles = from.eulerAngles;
            foreach (Component c in source.components.Skip(1))
            {
                // A memberwise copy shares lists and arrays with the original; Unity copies
                // serialized fields into the clone.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in from.children)
                Clone(child.gameObject, to, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(typeof(Transform));
            foreach (Type t in types)
                AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) && components.Count > 0)
                return transform;
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Only Awake runs on adding or activating; this stub never calls OnEnable or
            // OnDisable, which Unity calls on enabling and disabling.
            if (c is MonoBehaviour b && activeInHierarchy)
                b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Engine.Wake(this);
        }

        /// <summary>
        /// Matches the whole name, so a path with slashes finds nothing unless an object bears that
        /// exact name; Unity's Find follows such paths through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the named method on this object's behaviours, as the host delivers contacts and clicks.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // World position adds only the parent's position, ignoring its rotation and scale,
            // unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            // The local position stays, so the world position moves with the new parent; Unity's
            // SetParent keeps the world position by default.
            parent = p;
            p?.children.Add(this);
        }

        // Finds a child by a path such as "Stars/active1", inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t?.children.Find(c => c.gameObject.name == part)) == null)
                    return null;
            return t;
        }
    }

    public class RectTransform : Transform { }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        internal bool Call(string method, object arg = null)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
            return new Coroutine();
        }
    }

    // The frame loop that Unity runs: the host and the tests call Frame or Run.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Action> nextFrame = new List<Action>();
        static List<Routine> routines = new List<Routine>();
        static float fixedTime;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                b.Wake();
            foreach (Transform child in g.transform.children.ToList())
                Wake(child.gameObject);
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            // A yielded coroutine or enumerator only waits one frame here; Unity waits until it
            // finishes.
            r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : Time.deltaTime) - 0.0001f;
            routines.Add(r);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b && b.enabled && b.gameObject.activeInHierarchy && b.started)
                    b.Call(method);
        }

        public static void Frame()
        {
            Input.Next();
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled && b)
                {
                    b.started = true;
                    // Unity calls OnApplicationPause(false) as each object starts.
                    b.Call("OnApplicationPause", false);
                    b.Call("Start");
                }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 0.0001f; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
                    body.Simulate();
                Each("FixedUpdate");
            }
            Each("Update");
            GUILayout.drawn.Clear();
            Each("OnGUI");
            foreach (Routine r in routines.ToList())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (Time.time >= r.until)
                    Step(r);
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();
            due.ForEach(a => a());
            foreach (Object o in objects.SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(o => o.destroyAt <= Time.time).ToList())
                DestroyNow(o);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Frame();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // OnDestroy is never called here, unlike Unity.
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                objects.Remove(g);
                g.components.ForEach(k => k.destroyed = true);
                g.transform.SetParent(null);
                foreach (Transform child in g.transform.children.ToList())
                    DestroyNow(child.gameObject);
            }
        }

        // Starts anew: every object goes, kept ones too (for tests).
        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            routines.Clear();
            nextFrame.Clear();
            fixedTime = 0;
        }
    }
}
