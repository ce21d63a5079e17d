// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour with the life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject, Component, Behaviour and MonoBehaviour. Each GameObject keeps a
    /// list of its components, with its Transform first. AddComponent first adds any types named by
    /// RequireComponent, swaps the Transform for a RectTransform when a UnityEngine.UI type is
    /// added, and then passes the new component to Engine.Sync. Lookups skip destroyed components,
    /// and the child and parent searches also skip inactive objects unless told otherwise. Messages
    /// finds a parameterless method by name up the base-type chain and caches a compiled delegate
    /// for it per type. When it runs one, an exception is logged through Engine.LogException, and
    /// an IEnumerator returned from Start is started as a coroutine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, null) { }
        internal GameObject(string name, bool asset, Type[] components)
        {
            this.name = name;
            m_IsAsset = asset;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            if (!asset) Engine.sceneRoots.Add(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; ; t = t.m_Parent)
                {
                    GameObject g = t.m_GameObject;
                    if (!g.m_ActiveSelf || g.m_Destroyed) return false;
                    if (t.m_Parent == null) return !g.m_IsAsset;
                }
            }
        }
        internal bool activeChain { get { for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return !m_Destroyed; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Engine.SyncTree(m_Transform);
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            if (type.Namespace == "UnityEngine.UI" && !(m_Transform is RectTransform)) ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Sync(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        void ToRect()
        {
            Transform old = m_Transform;
            var r = new RectTransform();
            r.m_GameObject = this;
            r.CopyFrom(old);
            r.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = r;
            r.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in r.m_Children) ch.m_Parent = r;
            m_Components[m_Components.IndexOf(old)] = r;
            old.m_Destroyed = true;
            m_Transform = r;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<Component>(); Collect(typeof(T), l, false, false); return Cast<T>(l); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>(); Collect(type, l, true, includeInactive, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<Component>(); Collect(typeof(T), l, true, includeInactive); return Cast<T>(l); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeChain) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        static T[] Cast<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }

        internal bool Collect(Type type, List<Component> into, bool deep, bool includeInactive, bool firstOnly = false)
        {
            if (deep && !includeInactive && !activeChain) return false;
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return true; }
            if (deep)
                foreach (Transform ch in m_Transform.m_Children.ToArray())
                    if (!ch.m_Destroyed && ch.m_GameObject.Collect(type, into, true, includeInactive, firstOnly) && firstOnly) return true;
            return false;
        }

        /// <summary>
        /// The name is matched only against each object's whole name, so a name containing '/' is
        /// never walked as a path, unlike Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.sceneRoots.ToArray())
            {
                GameObject g = FindIn(root.m_Transform, name);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindIn(Transform t, string name)
        {
            GameObject g = t.m_GameObject;
            if (g.m_Destroyed || !g.m_ActiveSelf) return null;
            if (g.name == name) return g;
            foreach (Transform ch in t.m_Children)
            {
                GameObject r = FindIn(ch, name);
                if (r != null) return r;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        internal override string GetName() { return m_GameObject == null ? "" : m_GameObject.name; }
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        /// <summary>
        /// A name that no MonoBehaviour answers does nothing here, whereas Unity's SendMessage,
        /// which by default requires a receiver, logs an error.
        /// </summary>
        public void SendMessage(string methodName) { Messages.Send(m_GameObject, methodName); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, m_Awoken, m_Running, m_Started, m_Listed;
        internal Messages.Table m_Messages;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    internal static class Messages
    {
        internal sealed class Table
        {
            internal Func<object, object> start, update, lateUpdate;
            internal readonly Dictionary<string, Func<object, object>> byName = new Dictionary<string, Func<object, object>>();
        }
        static readonly Dictionary<Type, Table> s_Tables = new Dictionary<Type, Table>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type t, string name)
        {
            var key = (t, name);
            MethodInfo mi;
            if (s_Cache.TryGetValue(key, out mi)) return mi;
            for (Type x = t; x != null && mi == null; x = x.BaseType)
                foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) { mi = m; break; }
            s_Cache[key] = mi;
            return mi;
        }

        internal static Table Of(Type t)
        {
            Table tb;
            if (s_Tables.TryGetValue(t, out tb)) return tb;
            tb = new Table();
            s_Tables[t] = tb;
            tb.start = Get(t, "Start"); tb.update = Get(t, "Update"); tb.lateUpdate = Get(t, "LateUpdate");
            return tb;
        }

        internal static Func<object, object> Get(Type t, string name)
        {
            Table tb = Of(t);
            Func<object, object> f;
            if (tb.byName.TryGetValue(name, out f)) return f;
            MethodInfo mi = Find(t, name);
            if (mi != null)
            {
                var p = Expression.Parameter(typeof(object));
                Expression call = Expression.Call(Expression.Convert(p, mi.DeclaringType), mi);
                Expression body = mi.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<object, object>>(body, p).Compile();
            }
            tb.byName[name] = f;
            return f;
        }

        internal static Exception Unwrap(Exception e) { return e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }
        internal static void Call(Object target, string name) { Run(target, Get(target.GetType(), name), name == "Start"); }
        internal static void Run(Object target, Func<object, object> f, bool start)
        {
            if (f == null) return;
            try
            {
                object r = f(target);
                if (start && r is IEnumerator && target is MonoBehaviour) Engine.StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
            }
            catch (Exception e) { Engine.LogException(Unwrap(e)); }
        }
        internal static void Send(GameObject go, string name)
        {
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour && !c.m_Destroyed) Call(c, name);
        }
    }
}
