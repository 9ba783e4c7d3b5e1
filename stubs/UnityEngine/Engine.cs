// Not a Unity type: the host's hook into the engine stand-in. It runs the scripts' life cycle
// (Awake, OnEnable, Start, Update, coroutines, Invoke, LateUpdate, OnDisable, OnDestroy) on
// simulated time, one frame of 1/30 s at a time, and fills the scene's null serialized fields
// with placeholders for what the scene and prefabs would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        /// <summary>Per-frame services of other stand-ins (PUN's dispatch, tweens).</summary>
        internal static readonly List<Action> services = new List<Action>();
        /// <summary>Called by Reset so that other stand-ins clear their own state.</summary>
        internal static readonly List<Action> resets = new List<Action>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static int filling;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Invocation { public string method; public float at, repeat; }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Frame()
        {
            // Each frame advances game time by exactly 1/30 s times timeScale, whereas Unity
            // measures how long the last frame really took; at a timeScale of 0.5, every deltaTime
            // here is about 0.0167 s.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.time += Time.deltaTime;
            // realtimeSinceStartup counts simulated frames rather than the wall clock it reads in
            // Unity, so after 30 frames it says 1 s however long the host took to run them.
            Time.realtimeSinceStartup += FrameTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            // The services (the network's per-frame dispatch) run in the Update phase, after Start.
            foreach (Action service in services.ToList()) Guard(service);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.isActiveAndEnabled).ToList()) if (b.isActiveAndEnabled) Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                // A coroutine that ran this frame (started in Start or Update) resumes in the next one.
                foreach (Coroutine co in b.coroutines.ToList()) if (!co.atEndOfFrame && co.steppedFrame < Time.frameCount) co.Resume();
                if (!b.gameObject.activeInHierarchy) continue;
                foreach (Invocation inv in b.invocations.ToList())
                {
                    if (inv.at > Time.time + 1e-4f || !b.invocations.Contains(inv)) continue;
                    if (inv.repeat > 0f) inv.at += inv.repeat; else b.invocations.Remove(inv);
                    MethodInfo m = FindMethod(b.GetType(), inv.method);
                    if (m != null) Guard(() => m.Invoke(b, null));
                }
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine co in b.coroutines.Where(c => c.atEndOfFrame).ToList()) co.Resume();
            foreach (var due in destroyQueue.Where(d => d.Key <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(due);
                Object.DestroyImmediate(due.Value);
            }
            Input.keysDown.Clear();
        }

        /// <summary>The host presses a key: it is down during the next frame only.</summary>
        public static void Press(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Frame();
        }

        /// <summary>Destroys every object and clears time, PlayerPrefs and the stand-ins' state.</summary>
        public static void Reset()
        {
            DestroyAll();
            destroyQueue.Clear();
            pendingAwake.Clear();
            filling = 0;
            Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Input.keysDown.Clear();
            Application.quitting = false;
            foreach (Action reset in resets.ToList()) reset();
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in roots.ToList()) go.DestroyNow();
            roots.Clear();
        }

        /// <summary>An object of the scene itself: it grows what it lacks, as the scene would hold it.</summary>
        public static GameObject Placeholder(string name)
        {
            return new GameObject(name) { placeholder = true };
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.gameObject.destroyed) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }
        internal static List<Component> AllComponents()
        {
            return AllObjects().Where(g => !g.asset).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }
        static List<MonoBehaviour> Behaviours()
        {
            return AllComponents().OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList();
        }

        internal static List<Behaviour> LiveBehaviours(GameObject go, bool ignoreActive = false)
        {
            if (!ignoreActive && !go.activeInHierarchy) return new List<Behaviour>();
            return go.GetComponentsInChildren<Behaviour>(true)
                .Where(b => b.awoken && b.enabledValue && (ignoreActive || b.gameObject.activeInHierarchy)).ToList();
        }

        /// <summary>A script added to an object; a copy made by Instantiate keeps the original's references.</summary>
        internal static void Added(Behaviour b, bool fill = true)
        {
            filling++;
            try { if (fill) Fill(b); } finally { filling--; }
            if (!b.gameObject.activeInHierarchy) return;
            if (filling > 0) { pendingAwake.Add(b); return; }
            // Scripts added while another Awake runs wake at once; the queued ones wait for the outer Awake.
            bool outer = !waking;
            waking = true;
            try
            {
                Wake(b);
                while (outer && pendingAwake.Count > 0)
                {
                    Behaviour next = pendingAwake[0];
                    pendingAwake.RemoveAt(0);
                    if (!next.awoken && !next.destroyed && next.gameObject.activeInHierarchy) Wake(next);
                }
            }
            finally { if (outer) waking = false; }
        }
        static bool waking;

        static void Wake(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabledValue && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken) Wake(b);
                else if (b.enabledValue) Call(b, "OnEnable");
            }
        }

        /// <summary>Fills the null serialized fields of a script with placeholders.</summary>
        static readonly List<Component> filled = new List<Component>();
        static void Fill(Component c)
        {
            filled.Add(c);
            try { FillFields(c); } finally { filled.Remove(c); }
        }
        static void FillFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly == typeof(Engine).Assembly && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field hidden from the inspector can't have been set in the scene.
                    if (!IsSerialized(f) || f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft.IsArray)
                        value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(ft);
                    else if (ft == typeof(GameObject))
                        value = Child(c, f.Name);
                    else if (ft == typeof(Transform))
                        value = Child(c, f.Name).transform;
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        if (IsProjectScript(ft))
                            // one elsewhere in the scene, not the script's own parts (two fields of a type are two parts)
                            value = AllComponents().FirstOrDefault(x => ft.IsInstanceOfType(x) && !x.transform.IsChildOf(c.transform));
                        // A script being filled that holds a script of its own kind refers to the nearest one.
                        if (value == null) value = filled.LastOrDefault(x => ft.IsInstanceOfType(x));
                        if (value == null) value = Child(c, f.Name).AddComponent(ft);
                    }
                    if (value != null) f.SetValue(c, value);
                }
            }
        }
        /// <summary>
        /// A script of the project's own (not the engine's nor an NGUI widget or tween) that the
        /// code reaches through a static field of its own type, as the scene's one instance.
        /// </summary>
        static bool IsProjectScript(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
                && !t.Name.StartsWith("UI") && !t.Name.StartsWith("Tween")
                && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);
        }
        static GameObject Child(Component c, string name)
        {
            var go = new GameObject(name) { placeholder = true };
            go.transform.SetParent(c.transform, false);
            return go;
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        /// <summary>Copies the serialized fields of a script, pointing references into the copy.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool own = t.Namespace == null || !t.Namespace.StartsWith("UnityEngine");
                    if (own ? !IsSerialized(f) : f.IsInitOnly || f.Name == "awoken" || f.Name == "started" || f.Name == "owner" || f.Name == "destroyed") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && !(value is Object))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = null;
            Guard(() => result = m.Invoke(c, null));
            if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal bool done, atEndOfFrame;
        internal int steppedFrame;
        float waitUntil;
        Coroutine waitFor;
        WWW waitWWW;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            method = routine.GetType().Name.Split('>')[0].TrimStart('<');
        }

        internal void Resume()
        {
            if (done) return;
            if (Time.time + 1e-4f < waitUntil) return;
            if (waitFor != null && !waitFor.done) return;
            if (waitWWW != null && !waitWWW.isDone) return;
            atEndOfFrame = false;
            Step();
        }

        internal void Step()
        {
            waitFor = null; waitWWW = null; waitUntil = 0f;
            steppedFrame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                Engine.Guard(() => more = top.MoveNext());
                if (!more) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is WaitForSeconds wait) waitUntil = Time.time + wait.seconds;
                else if (current is WaitForEndOfFrame) atEndOfFrame = true;
                else if (current is Coroutine other) { if (other.done) continue; waitFor = other; }
                else if (current is WWW www) { if (www.isDone) continue; waitWWW = www; }
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Engine.FrameTime;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
