// Stand-in for the Unity engine (not Unity's code): its object model, GameObject, Component, Transform,
// MonoBehaviour and BoxCollider, with only the members that Loop Taxi's scripts and its Player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity objects as plain lists: each GameObject holds its components and joins
    /// Engine.objects when created, Instantiate copies a whole hierarchy and wakes it, and Destroy
    /// drops a hierarchy from the scene at once.
    /// </summary>
    public class Object
    {
        string ownName;
        internal bool destroyed;
        public virtual string name { get => ownName; set => ownName = value; }
        internal virtual bool alive => !destroyed;

        // a destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // copies the whole hierarchy: new components with the serialised fields copied, references into the
        // original's hierarchy pointed at the copy, references to anything else kept
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original works: for any other Object, source is null and the loop
            // throws, whereas Unity also clones from a component and returns the copy's component.
            var source = original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component from, Component to)>();
            foreach (var g in source.Hierarchy())
            {
                var copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
                map[g] = copy;
                map[g.transform] = copy.transform;
                if (g != source) copy.transform.Attach((Transform)map[g.transform.parent]);
                copy.transform.localPosition = g.transform.localPosition;
                copy.transform.eulerAngles = g.transform.eulerAngles;
                foreach (var c in g.components.Where(c => !(c is Transform)))
                {
                    var n = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
                    map[c] = n;
                    copies.Add((c, n));
                }
            }
            foreach (var (from, to) in copies) CopyFields(from, to, map);
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.AwakeTree(root);
            return (T)map[original];
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value == null || value is string || value.GetType().IsValueType) return value;
            return Clone.Invoke(value, null); // a plain serialisable class such as Material goes by value
        }

        // removes the object with its children (at once: nothing in the scripts waits for the frame's end)
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            var g = (GameObject)obj;
            g.transform.Attach(null);
            foreach (var h in g.Hierarchy().ToArray())
            {
                h.destroyed = true;
                Engine.objects.Remove(h);
            }
        }

        /// <summary>
        /// Does nothing here, and Engine.Load clears every object anyway; in Unity it keeps the
        /// object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool scene = true;
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when a tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // a new object is in the scene, as in Unity; Engine.Prefab takes it out
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Hierarchy()));

        /// <summary>
        /// Calls no OnEnable or OnDisable, which Unity calls when an object's active state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            Engine.AwakeTree(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string other) => tag == other;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    // positions are kept in the world with a child keeping its offset from its parent;
    // rotation is kept as Euler angles and does not turn the children
    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; Attach(value); position = p; }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
                (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Collider : Component { }

    // axis-aligned; rotation is ignored
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
