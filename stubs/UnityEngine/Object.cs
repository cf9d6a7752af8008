// A plain stand-in of the Unity engine for this project's player: objects, game objects and
// components. Destroyed objects compare equal to null, as in Unity; Destroy takes effect at the
// end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId = 1;
        private readonly int m_id = s_nextId++;
        private string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Scene.QueueDestroy(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Scene.Clone(original);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_asset;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = asset;
            // Every game object gets a RectTransform here, even outside UI, where Unity gives a
            // plain Transform.
            var rect = new RectTransform();
            rect.m_gameObject = this;
            m_components.Add(rect);
            if (!asset)
            {
                Scene.Roots.Add(rect);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                while (!ReferenceEquals(t, null))
                {
                    if (!t.m_gameObject.m_active || t.m_gameObject.m_asset && ReferenceEquals(t.m_parent, null))
                    {
                        return false;
                    }
                    t = t.m_parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            m_active = value;
            // Only Awake is sent on activation; Unity's OnEnable, and OnDisable on deactivation,
            // are never called here.
            if (value && activeInHierarchy)
            {
                Scene.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.m_gameObject = this;
            m_components.Add(component);
            var behaviour = component as MonoBehaviour;
            // As with SetActive, no OnEnable follows Awake here, unlike Unity.
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.CallAwake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in m_components)
            {
                if (component is T && !component.m_destroyed)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var component in m_components)
            {
                if (component is T && !component.m_destroyed)
                {
                    list.Add((T)(object)component);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.m_children.ToArray())
            {
                Collect(child, includeInactive, list);
            }
        }

        /// <summary>
        /// Finds an active object by name; a name with '/' is a path of parent and child names
        /// (a leading '/' starts at a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var t in Scene.Walk(true))
            {
                if (t.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform p = t;
                int i = parts.Length - 1;
                while (i > 0 && !ReferenceEquals(p.m_parent, null) && p.m_parent.name == parts[i - 1])
                {
                    p = p.m_parent;
                    i--;
                }
                if (i == 0 && (!fromRoot || ReferenceEquals(p.m_parent, null)))
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            // Only the flag changes; Unity would also send OnEnable or OnDisable.
            set { m_enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// The player calls its Awake, Start, Update and OnDestroy, private ones too, and steps the
    /// coroutines it starts.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal bool m_awoken;
        internal bool m_started;

        internal bool CallMessage(string message)
        {
            MethodInfo method;
            string key = GetType().FullName + "." + message;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            Player.Guard(() => method.Invoke(this, null));
            return true;
        }

        internal void CallAwake()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                CallMessage("Awake");
            }
        }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    /// <summary>
    /// The scene: its root objects in order, deferred destruction and copying of object trees.
    /// </summary>
    internal static class Scene
    {
        public static readonly List<Transform> Roots = new List<Transform>();
        private static readonly List<Object> s_pending = new List<Object>();

        /// <summary>Every object of the scene depth-first in sibling order.</summary>
        public static IEnumerable<Transform> Walk(bool activeOnly)
        {
            var stack = new Stack<Transform>();
            for (int i = Roots.Count - 1; i >= 0; i--)
            {
                stack.Push(Roots[i]);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.m_destroyed || activeOnly && !t.m_gameObject.m_active)
                {
                    continue;
                }
                yield return t;
                for (int i = t.m_children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_children[i]);
                }
            }
        }

        public static void AwakeTree(GameObject root)
        {
            foreach (var component in root.GetComponentsInChildren<MonoBehaviour>())
            {
                component.CallAwake();
            }
        }

        public static void QueueDestroy(Object obj)
        {
            if (!s_pending.Contains(obj))
            {
                s_pending.Add(obj);
            }
        }

        public static void FlushDestroyed()
        {
            while (s_pending.Count > 0)
            {
                Object obj = s_pending[0];
                s_pending.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            var component = obj as Component;
            // A Transform is silently left in place, where Unity logs an error for destroying one.
            if (component is Transform)
            {
                return;
            }
            if (go != null)
            {
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (component != null)
            {
                component.m_gameObject.m_components.Remove(component);
                MarkDestroyed(component);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var component in go.m_components.ToArray())
            {
                MarkDestroyed(component);
            }
            foreach (var child in go.transform.m_children.ToArray())
            {
                MarkDestroyed(child.m_gameObject);
            }
        }

        private static void MarkDestroyed(Component component)
        {
            component.m_destroyed = true;
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.m_awoken)
            {
                behaviour.CallMessage("OnDestroy");
            }
        }

        public static void Clear()
        {
            foreach (var root in Roots.ToArray())
            {
                MarkDestroyed(root.m_gameObject);
            }
            Roots.Clear();
            s_pending.Clear();
        }

        /// <summary>
        /// Copies an object tree with its components' fields; references into the copied tree are
        /// mapped to the copies. Delegates are not copied and events start empty, as in Unity.
        /// </summary>
        public static Object Clone(Object original)
        {
            var component = original as Component;
            GameObject source = component != null ? component.m_gameObject : original as GameObject;
            // Objects that are neither a game object nor a component come back uncloned here,
            // unlike Unity's Instantiate, which copies them.
            if (source == null)
            {
                return original;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is GameObject)
                {
                    ((GameObject)pair.Value).m_asset = false;
                }
                else if (!(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Roots.Add(copy.transform);
            if (copy.activeInHierarchy)
            {
                AwakeTree(copy);
            }
            return component != null ? map[component] : copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.m_active = source.m_active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyValues(source.transform);
            foreach (var component in source.m_components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var added = (Component)Activator.CreateInstance(component.GetType(), true);
                added.m_gameObject = copy;
                copy.m_components.Add(added);
                map[component] = added;
            }
            foreach (var child in source.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.m_gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
            {
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            }
            // Every instance field is copied, private and unmarked ones too, whereas Unity's
            // Instantiate copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsInitOnly)
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    Object mapped;
                    if (value is Events.UnityEventBase)
                    {
                        value = Activator.CreateInstance(value.GetType());
                    }
                    else if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    // Lists, arrays and other reference values end up shared with the original,
                    // whereas Unity's serialized copy gives the clone its own.
                    field.SetValue(to, value);
                }
            }
        }
    }
}
