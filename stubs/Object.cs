// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), written from what src/ calls. Messages such as Awake, Start and Update are
// methods found by name; Player runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> all = new List<Component>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool destroyed;
        public string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Calls the named method of target, of any access, if its class has one.</summary>
        internal static void Send(Object target, string method)
        {
            var key = (target.GetType(), method);
            if (!messages.TryGetValue(key, out var info))
            {
                for (var type = target.GetType(); info == null && type != null; type = type.BaseType)
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = info;
            }
            try { info?.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Player.dying.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return all.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation);
        }

        /// <summary>
        /// Copies the GameObject with its children and components; references into the copied
        /// hierarchy, also inside arrays and lists, point at the copies.
        /// </summary>
        static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Copy(source, map);
            foreach (var copy in map.Values)
            {
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, Remap(field.GetValue(copy), map));
                if (copy is GameObject go) objects.Add(go);
                else all.Add((Component)copy);
            }
            var root = (GameObject)map[source];
            root.keep = root.asset = false;
            root.transform.parent_ = null;
            root.transform.localPosition = position ?? source.transform.position;
            if (position.HasValue) root.transform.rotation = rotation;
            if (root.activeInHierarchy) root.Propagate(true);
            return (T)map[original];
        }

        static void Copy(GameObject source, Dictionary<Object, Object> map)
        {
            map[source] = (Object)source.MemberwiseClone();
            foreach (var c in source.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.awoken = copy.started = false;
                map[c] = copy;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : value;
            if (!(value is Array || value is IList && value.GetType().IsGenericType)) return value;
            var list = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
            for (int i = 0; i < list.Count; i++) list[i] = Remap(list[i], map);
            return list;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, asset;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name = null, params Type[] components)
        {
            this.name = name;
            objects.Add(this);
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
        }

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent_ == null ? !asset : transform.parent_.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            Changed(was);
        }

        internal void Changed(bool was)
        {
            if (activeInHierarchy != was) Propagate(!was);
        }

        internal void Propagate(bool active)
        {
            foreach (var c in components.ToArray())
            {
                if (active) Wake(c);
                else if (c is Behaviour b && b.enabled) Send(c, "OnDisable");
            }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            all.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy) Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)components.Find(c => c is T);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Propagate(false);
            transform.parent_?.children.Remove(transform);
            Mark();
        }

        void Mark()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            foreach (var child in transform.children) child.gameObject.Mark();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Behaviour b && b.enabled && gameObject.activeInHierarchy) Send(this, "OnDisable");
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Player.Run(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Rotation is stored but does not turn the children; scale and position do carry.</summary>
    public class Transform : Component
    {
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + Vector3.Scale(parent_.lossyScale, localPosition);
            set
            {
                if (parent_ == null)
                {
                    localPosition = value;
                    return;
                }
                var offset = value - parent_.position;
                var scale = parent_.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform parent { get => parent_; set => SetParent(value); }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform parent)
        {
            var world = position;
            var was = gameObject.activeInHierarchy;
            parent_?.children.Remove(this);
            parent_ = parent;
            parent?.children.Add(this);
            position = world;
            gameObject.Changed(was);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
    }
}
