// A stand-in of the Unity engine: objects, components and scripts, as the scripts of src/Assets/Scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.dead, bNull = b is null || b.dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, (position, rotation));

        // Copies the object with its children and components; fields that point into the original point into the copy.
        static T Copy<T>(T original, (Vector3, Quaternion)? at) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, null, map);
            if (at != null)
                (copy.transform.position, copy.transform.rotation) = at.Value;
            foreach (Component c in map.Values.OfType<Component>().ToList())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
                if (b.gameObject.activeInHierarchy)
                    Engine.Send(b, "Awake");
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, unlike Unity, which adds (Clone) to the name of an
            // instantiated root.
            var go = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : null) { tag = source.tag };
            go.SetActive(source.activeSelf);
            go.transform.SetParent(parent);
            (go.transform.position, go.transform.rotation, go.transform.localScale) = (source.transform.position, source.transform.rotation, source.transform.localScale);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                // Every field is copied and lists stay shared with the original (the Animator's
                // bools aside), unlike Unity, which copies serialized fields only and gives the
                // copy its own collections.
                var clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour b)
                    b.started = false;
                if (clone is Animator a)
                    a.bools = new Dictionary<string, bool>(a.bools);
                clone.go = go;
                map[c] = clone;
                go.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Keeps the root of any object given, unlike Unity, which warns and keeps nothing for
            // an object that is not a root or on one.
            Transform t = (target as GameObject)?.transform ?? (target as Component).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.kept = true;
        }

        // Active objects only, oldest first.
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, asset;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Listed types other than RectTransform are ignored, unlike Unity, which adds each.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            all.Add(this);
        }

        // The host's prefab: kept out of the scene, it gets no messages and is found by nothing.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dead && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
                Engine.Send(b, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            void Collect(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    return;
                found.AddRange(t.gameObject.components.OfType<T>());
                t.children.ForEach(Collect);
            }
            Collect(transform);
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain world position: a child does not follow when its parent moves, as it does in
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 up
        {
            get
            {
                float radians = rotation.angle * MathF.PI / 180;
                return new Vector3(-MathF.Sin(radians), MathF.Cos(radians), 0);
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Moves along world axes, unlike Unity, whose Translate(Vector3) moves along the object's
        /// own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float until;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Web requests sent in one frame are answered together, so that a reply is never seen a frame before its sibling's.
    public class AsyncOperation
    {
        internal static List<Task> sentThisFrame = new List<Task>();
        readonly List<Task> sentWith = sentThisFrame;
        internal AsyncOperation(Task task) => sentWith.Add(task);
        public bool isDone => sentWith.TrueForAll(t => t.IsCompleted);
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class SerializeField : Attribute { }
}
