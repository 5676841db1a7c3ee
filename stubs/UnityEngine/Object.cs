// A plain stand-in for the Unity engine: objects, components, their messages and coroutines.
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

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, (position, rotation));

        static T Copy<T>(T original, (Vector3, Quaternion)? at) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            // Only GameObjects can be copied here: any other Object fails the cast, while Unity
            // can instantiate components and other assets.
            var copy = GameObject.Copy((GameObject)(Object)original, null, map);
            foreach (var (from, to) in map)
            {
                if (to is Transform || !(to is Component))
                    continue;
                for (var type = to.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field, public or private, is copied unless marked
                        // NonSerialized, whereas Unity copies only serialized fields.
                        if (field.IsNotSerialized)
                            continue;
                        var value = field.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out var mapped))
                            value = mapped;
                        // Arrays get a shallow clone, but lists and other reference values stay
                        // shared between original and copy, unlike Unity, which gives the copy its
                        // own serialized lists.
                        field.SetValue(to, value is Array array ? array.Clone() : value);
                    }
                }
            }
            copy.name += "(Clone)";
            if (at != null)
            {
                copy.transform.position = at.Value.Item1;
                copy.transform.rotation = at.Value.Item2;
            }
            copy.Enter();
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
                Host.pending.Add((obj, Time.clock + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyNow(c);
                go.transform.SetParent(null);
                Host.objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                if (c is Behaviour b)
                    c.gameObject.Refresh(b);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, keep;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components) : this(name, true, components)
        {
        }

        internal GameObject(string name, bool inScene, params Type[] types)
        {
            this.name = name;
            this.inScene = inScene;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (inScene)
                Host.objects.Add(this);
            foreach (var type in types.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (c is Behaviour b)
                Refresh(b);
            return c;
        }

        internal void Refresh(Behaviour b)
        {
            if (!inScene)
                return;
            bool live = !destroyed && !b.destroyed && activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            bool on = !destroyed && !b.destroyed && activeInHierarchy && b.on;
            if (on != b.onEnabled)
            {
                b.onEnabled = on;
                b.Call(on ? "OnEnable" : "OnDisable");
            }
        }

        internal IEnumerable<GameObject> Tree(bool activeOnly) =>
            activeOnly && !activeInHierarchy ? Enumerable.Empty<GameObject>()
                : transform.children.ToList().SelectMany(c => c.gameObject.Tree(activeOnly)).Prepend(this);

        internal void RefreshTree()
        {
            foreach (var go in Tree(false).ToList())
                foreach (var b in go.components.OfType<Behaviour>().ToList())
                    go.Refresh(b);
        }

        internal void Enter()
        {
            foreach (var go in Tree(false).ToList())
            {
                go.inScene = true;
                Host.objects.Add(go);
            }
            RefreshTree();
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var k = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(k);
                map[c] = k;
                if (k is Behaviour b)
                    b.on = ((Behaviour)c).on;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            RefreshTree();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        /// <summary>
        /// A method is matched by name alone and passed the value if it takes a parameter; with no
        /// receiver nothing happens, whereas Unity's default reports an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        /// <summary>
        /// Only exact names match; a path with slashes finds nothing here, unlike Unity.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool on = true, awoken, onEnabled, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                gameObject.Refresh(this);
            }
        }

        internal bool Has(string message) => Method(message) != null;

        MethodInfo Method(string name)
        {
            var key = (GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = GetType(); method == null && type != typeof(Behaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                methods[key] = method;
            }
            return method;
        }

        internal void Call(string name, object value = null)
        {
            var method = Method(name);
            if (method != null)
                Host.Guard(() => method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double at;
        internal int frame;

        internal void Step()
        {
            Host.routines.Remove(this);
            bool more = false;
            Host.Guard(() => more = routine.MoveNext());
            if (!more)
                return;
            // Any yielded value other than WaitForSeconds, including a nested coroutine, just
            // waits one frame, while Unity waits for a nested coroutine to finish.
            at = routine.Current is WaitForSeconds wait ? Time.clock + wait.seconds : 0;
            frame = Time.frameCount;
            Host.routines.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
