// Stand-in for the Unity engine, which these machines lack: objects, components, the hierarchy and the
// script lifecycle, with only the members that the scripts call, behaving as in Unity. The host
// (example/) builds the scene and drives the frames through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool dead => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            // Two different destroyed objects compare equal here, while Unity compares their
            // instance ids and gives false; Unity treats a destroyed object as null only against a
            // null reference.
            bool aNull = a is null || a.dead, bNull = b is null || b.dead;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.dead;

        /// <summary>
        /// Unity writes the type's full name, as in "Cube (UnityEngine.GameObject)"; this gives the
        /// short name, "Cube (GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Copies a GameObject with its children, components and their serialized fields.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            // The copy is made at the root with the original's local position, rotation and scale,
            // so a child's clone lands elsewhere than in Unity, which keeps the original's world
            // position and rotation; a null original fails here with a null reference rather than
            // Unity's ArgumentException.
            GameObject copy = Lifecycle.Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            Lifecycle.CopyFields(map);
            Lifecycle.Activated(copy, false);
            return (T)map[original];
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.toDestroy.Add(obj);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            found.CopyTo(result, 0);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            Lifecycle.Activated(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Components that the type requires come first, as in Unity.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => required.m_Type0.IsInstanceOfType(c))) AddComponent(required.m_Type0);
            var component = (Component)Activator.CreateInstance(type, true);
            if (component is Transform rect)
            {
                // A RectTransform takes the place of the Transform, as in Unity.
                transform.MoveTo(rect);
                components.Remove(transform);
                transform = rect;
            }
            Attach(component);
            if (activeInHierarchy && component is Behaviour behaviour) Lifecycle.Awaken(behaviour);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        /// <summary>Looks at the object itself always, and at its children only while they are active.</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool dead => destroyed || gameObject == null || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs at once to the first yield; stops when the object goes inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
                // Any yield other than WaitForSeconds, such as null or a Coroutine, resumes the
                // next time the host steps it; Unity resumes after a yielded Coroutine only once
                // that coroutine has finished.
                resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    /// <summary>Awake, OnEnable, OnDisable and copying, found and done as Unity does them.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(Component component, string message)
        {
            MethodInfo method = Find(component.GetType(), message);
            if (method == null) return;
            try
            {
                object result = method.Invoke(component, null);
                if (result is IEnumerator routine) ((MonoBehaviour)component).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Behaviour behaviour)
        {
            if (Host.Loading) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, "OnEnable");
        }

        /// <summary>The object and its descendants that are active themselves; an inactive child hides its subtree.</summary>
        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).SelectMany(t => Tree(t.gameObject)));

        /// <summary>Runs Awake/OnEnable or OnDisable on the tree below an object whose activity may have changed.</summary>
        internal static void Activated(GameObject root, bool wasActive)
        {
            bool now = root.activeInHierarchy;
            if (now == wasActive || Host.Loading) return;
            foreach (GameObject go in Tree(root).ToList())
            {
                foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList())
                {
                    if (now) Awaken(behaviour);
                    else
                    {
                        Host.coroutines.RemoveAll(c => c.owner == behaviour);
                        if (behaviour.enabled && behaviour.awoken) Call(behaviour, "OnDisable");
                    }
                }
            }
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = false };
            map[source] = copy;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                map[component] = copy.AddComponent(component.GetType());
            Transform from = source.transform;
            if (from is RectTransform) copy.AddComponent<RectTransform>();
            map[from] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            foreach (Transform child in from) Clone(child.gameObject, copy.transform, map);
            copy.active = source.activeSelf;
            return copy;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        /// <summary>Copies the serialized fields; a reference into the copied tree points into the copy.</summary>
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized))
                    {
                        // Unlike Unity, which copies serialized data deeply, lists and plain
                        // serializable objects stay shared with the original, an array is copied
                        // shallowly with its Object references not redirected into the copy, and a
                        // UnityEvent is replaced by an empty one, losing the listeners that
                        // Unity's copy keeps.
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object inCopy)) value = inCopy;
                        else if (value is Array array) value = array.Clone();
                        else if (value is Events.UnityEventBase) value = Activator.CreateInstance(f.FieldType);
                        f.SetValue(pair.Value, value);
                    }
                }
            }
        }
    }
}
