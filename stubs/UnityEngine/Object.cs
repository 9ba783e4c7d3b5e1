// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour). Unity can't run here; this keeps the scene in memory and runs the
// scripts' life cycle on simulated time (see Engine.cs).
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

        public override string ToString() { return name; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            return !IsNull(b) && ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Copy();
            if (original is Component c)
            {
                GameObject copy = c.gameObject.Copy();
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            // Any other object gets a shallow member copy here, so its lists and arrays stay
            // shared with the original, whereas Unity's Instantiate copies the serialized data
            // into the new object.
            return (Object)original.MemberwiseClone();
        }

        /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            Engine.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject yields an empty array here,
            // whereas Unity returns the matching GameObjects themselves.
            return Engine.AllComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>Stands for scene or prefab content: grows a missing component or child on demand.</summary>
        internal bool placeholder;
        /// <summary>A prefab loaded from Resources: not in the scene, so it gets no life cycle.</summary>
        internal bool asset;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when code sets a tag that is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return !asset;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || value == activeSelfValue) return;
            if (!value)
            {
                List<Behaviour> live = Engine.LiveBehaviours(this);
                activeSelfValue = false;
                foreach (Behaviour b in live) b.Disabled();
            }
            else
            {
                activeSelfValue = true;
                if (activeInHierarchy) Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.Added(b);
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b && !c.destroyed)
            {
                if (b.enabled && b.awoken && activeInHierarchy) b.Disabled();
                if (b.awoken) Engine.Call(b, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
            // On a placeholder object, a missing component is added and returned, whereas Unity's
            // GetComponent returns null when nothing matches.
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                found = AddComponent(type);
            return found;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // Unity returns null when neither the object nor its children hold a match, but a
            // placeholder here goes on below to build one.
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            Type type = typeof(T);
            if (found != null || !placeholder || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return found;
            // A placeholder grows a child holding it, as the prefab would have held it.
            var child = new GameObject(type.Name) { placeholder = true };
            child.transform.SetParent(transform, false);
            return (T)(object)child.AddComponent(type);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children.ToList()) Collect(child, includeInactive, list);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Copy()
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(transform, null, map);
            copy.name = name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) Engine.CopyFields(c, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Value is GameObject g)
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b) Engine.Added(b, false);
            return copy;
        }
        static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
        {
            GameObject from = source.gameObject;
            var go = new GameObject(from.name) { activeSelfValue = from.activeSelfValue, placeholder = from.placeholder, tag = from.tag, layer = from.layer };
            map[from] = go;
            map[source] = go.transform;
            go.transform.CopyPlacement(source);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in from.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                n.name = null;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.children.ToList()) CopyTree(child, go.transform, map);
            return go;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            bool live = activeInHierarchy;
            foreach (Component c in components.ToList())
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (live && b.enabled) b.Disabled();
                    Engine.Call(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            transform.SetParent(null);
            Engine.roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool awoken, started;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Engine.Call(this, "OnEnable");
                else Disabled();
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }

        internal virtual void Disabled()
        {
            // Here, switching a behaviour's enabled flag off also stops its coroutines, whereas
            // Unity keeps them running until the game object is deactivated or destroyed.
            if (this is MonoBehaviour m) m.StopAllCoroutines();
            Engine.Call(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }
        public void StopCoroutine(string methodName)
        {
            // This stops every coroutine whose iterator method has this name, including ones
            // started by passing an IEnumerator, whereas Unity stops only those started with the
            // string overload.
            foreach (Coroutine co in coroutines.Where(c => c.method == methodName).ToList()) StopCoroutine(co);
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { invocations.Clear(); }
        public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
