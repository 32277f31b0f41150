// Stands in for the Unity engine: objects, components, messages and coroutines, as src/ uses them.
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
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied: a component gives null to Clone, which then throws,
            // unlike Unity, which copies its game object and returns the matching component.
            var copy = Clone(original as GameObject);
            copy.transform.SetParent(parent, false);
            return Enter<T>(copy);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var copy = Clone(original as GameObject);
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.eulerAngles = new Vector3(0, 0, rotation.angle);
            return Enter<T>(copy);
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static void Destroy(Object obj)
        {
            if (obj) EngineHost.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) EngineHost.Remove(go); else Gone(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((obj as Component)?.gameObject ?? (GameObject)obj).persistent = true;
        }

        internal static void Gone(Object obj)
        {
            if (obj is MonoBehaviour mb)
            {
                if (mb.awoken && mb.gameObject.activeInHierarchy) mb.Send("OnDisable");
                if (mb.awoken) mb.Send("OnDestroy");
            }
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
        }

        static T Enter<T>(GameObject copy) where T : Object
        {
            foreach (var go in copy.transform.Tree()) EngineHost.Add(go);
            copy.Activate();
            return (T)(Object)copy;
        }

        // Copies the tree, then the serialized fields, pointing references inside the tree at the copies.
        static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity, which adds (Clone) to it.
            var go = new GameObject(original.name, false) { tag = original.tag, layer = original.layer };
            go.active = original.active;
            Transform from = original.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localEulerAngles = from.localEulerAngles;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[original] = go;
            map[from] = to;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in from)
                CloneTree(child.gameObject, map).transform.SetParent(to, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                // Public or [SerializeField] fields are copied even when readonly or
                // [NonSerialized], and plain class values are shared, not copied, unlike Unity,
                // which deep-copies only what it serializes.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                return array;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, persistent;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool enter)
        {
            this.name = name;
            transform = Attach(new RectTransform());
            if (enter) EngineHost.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Activate();
            if (was && !activeInHierarchy)
                foreach (var go in transform.Tree())
                    foreach (var mb in go.Behaviours()) if (mb.awoken) mb.Send("OnDisable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            if (transform is T t) return t;
            var c = Attach(new T());
            if (c is MonoBehaviour mb && EngineHost.Live(this) && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity, where a name containing / is read as a
            // hierarchy path.
            return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal List<MonoBehaviour> Behaviours() { return components.OfType<MonoBehaviour>().ToList(); }

        // Awake and OnEnable for every behaviour of the tree that has become active in the scene.
        internal void Activate()
        {
            if (!EngineHost.Live(this) || !activeInHierarchy) return;
            EngineHost.Wake(transform.Tree());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A yielded value other than WaitForSeconds, such as a nested coroutine, waits only
            // one frame, unlike Unity, which waits for that coroutine to finish.
            var co = new Coroutine { routine = routine, owner = this };
            EngineHost.coroutines.Add(co);
            EngineHost.Resume(co);
            return co;
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (this && gameObject.activeInHierarchy) Send("OnEnable");
        }

        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            // The return value is dropped, so an IEnumerator Start never runs its body, unlike
            // Unity, which starts it as a coroutine.
            method?.Invoke(this, null);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
