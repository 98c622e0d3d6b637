// Stand-in for Unity's player loop: the host-facing EngineHost and the internal scheduler (lifecycle, messages, coroutines, destroy, level load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the named scene; called after the old scene is cleared.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end-of-frame destroys, pending LoadLevel.</summary>
        public static void Step(float dt) { Engine.Step(dt); }
        /// <summary>Clears the scene (keeping DontDestroyOnLoad objects) and builds the named one now.</summary>
        public static void LoadScene(string name) { Engine.LoadNow(name); }
        /// <summary>Input.GetKeyDown(k) is true during the next frame.</summary>
        public static void QueueKey(KeyCode k) { Input.s_queued.Add(k); }
        public static IEnumerable<GameObject> AllObjects { get { return Engine.Objects.ToArray(); } }
        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and resets time, keys, quit and level state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Engine.Objects.ToArray()) if (g.transform.m_parent == null) Engine.DestroyNow(g);
            Engine.Objects.Clear();
            Engine.s_routines.Clear();
            Engine.s_destroy.Clear();
            Engine.s_pendingLevel = null;
            Engine.s_nextFrame = null;
            Time.Reset();
            Input.s_queued.Clear(); Input.s_now.Clear();
            QuitRequested = false;
            Application.s_loaded = "";
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
        internal static string s_pendingLevel;
        /// <summary>Plug-in answers that arrive as messages on the next frame, not inside the call.</summary>
        internal static Action s_nextFrame;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            return s_methods[key] = found;
        }

        internal static bool Call(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return false;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                // Any method called this way that returns IEnumerator, Awake and Update included,
                // is started as a coroutine; Unity runs only some messages, such as Start, that
                // way.
                if (m.Invoke(c, args) is IEnumerator e) StartRoutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object arg)
        {
            if (!g.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in g.m_comps.ToArray()) if (c.Alive) any |= Call(c, name, arg);
            return any;
        }

        // ---- activation ----
        internal static void Activate(Component c)
        {
            if (!c.m_awoken) { c.m_awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.m_enabled && c.Alive && c.m_go.activeInHierarchy) SetLive(b, true);
        }

        internal static void SetLive(Behaviour b, bool live)
        {
            if (b.m_live == live) return;
            b.m_live = live;
            Call(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            var before = new List<KeyValuePair<GameObject, bool>>();
            Collect(go, before);
            change();
            foreach (var p in before)
            {
                GameObject g = p.Key;
                if (g.m_destroyed || g.activeInHierarchy == p.Value) continue;
                foreach (Component c in g.m_comps.ToArray())
                {
                    if (!c.Alive) continue;
                    if (p.Value) { if (c is Behaviour b) SetLive(b, false); StopRoutines(r => r.m_owner == c); }
                    else if (g.activeInHierarchy) Activate(c);
                }
            }
        }
        static void Collect(GameObject g, List<KeyValuePair<GameObject, bool>> l)
        {
            l.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
            foreach (Transform t in g.transform.m_children) Collect(t.gameObject, l);
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float delay)
        {
            if (Object.IsAlive(o)) s_destroy.Add(new KeyValuePair<Object, float>(o, delay > 0 ? Time.time + delay : float.MinValue));
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            if (o is GameObject g)
            {
                Kill(g);
                g.transform.m_parent?.m_children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c) { KillComp(c); c.m_go.m_comps.Remove(c); }
            else o.m_destroyed = true;
        }
        static void Kill(GameObject g)
        {
            foreach (Component c in g.m_comps.ToArray()) KillComp(c);
            foreach (Transform t in g.transform.m_children.ToArray()) Kill(t.gameObject);
            g.m_destroyed = true;
            Objects.Remove(g);
        }
        static void KillComp(Component c)
        {
            if (c is Behaviour b) SetLive(b, false);
            StopRoutines(r => r.m_owner == c);
            if (c.m_awoken) Call(c, "OnDestroy");
            c.m_destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            if (e == null) return null;
            if (!owner.Alive || !owner.m_go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_root = e, m_name = name };
            c.m_stack.Push(e);
            s_routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_routines) if (which(c)) c.m_done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.m_done = true; break; }
                if (c.m_done) break;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) c.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_stack.Push(nested); continue; }
                c.m_wait = y;
                c.m_frame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_until = Time.time + w.m_seconds;
                break;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_frame >= Time.frameCount) return false;
            if (c.m_wait is WaitForSeconds) return Time.time >= c.m_until;
            if (c.m_wait is WWW w) return w.isDone;
            if (c.m_wait is Coroutine o) return o.m_done;
            // Any other yielded object, null included, resumes on the next Step after Update;
            // Unity would resume a WaitForEndOfFrame late in the same frame instead.
            return true;
        }

        // ---- frame ----
        internal static void Step(float dt)
        {
            Time.Advance(dt);
            Input.s_now.Clear(); Input.s_now.UnionWith(Input.s_queued); Input.s_queued.Clear();
            Action messages = s_nextFrame;
            s_nextFrame = null;
            if (messages != null) messages();

            var live = new List<Behaviour>();
            foreach (GameObject g in Objects.ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.m_comps) if (c is MonoBehaviour b) live.Add(b);
            foreach (Behaviour b in live)
                if (b.m_live && !b.m_started && b.Alive) { b.m_started = true; Call(b, "Start"); }
            // Step sends Update once per call and sends no FixedUpdate or OnGUI; Unity runs those
            // on their own schedule.
            foreach (Behaviour b in live)
                if (b.m_live && b.m_started && b.Alive) Call(b, "Update");

            foreach (Coroutine c in s_routines.ToArray())
            {
                if (c.m_done) continue;
                if (!c.m_owner.Alive || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            s_routines.RemoveAll(c => c.m_done);

            foreach (Behaviour b in live)
                if (b.m_live && b.m_started && b.Alive) Call(b, "LateUpdate");

            foreach (var p in s_destroy.ToArray())
                if (p.Value <= Time.time) { s_destroy.Remove(p); DestroyNow(p.Key); }
            if (s_pendingLevel != null)
            {
                string n = s_pendingLevel;
                s_pendingLevel = null;
                LoadNow(n);
            }
            Input.s_now.Clear();
        }

        internal static void LoadNow(string name)
        {
            s_pendingLevel = null;
            foreach (GameObject g in Objects.ToArray())
                if (g.transform.m_parent == null && !g.m_keep) DestroyNow(g);
            s_destroy.RemoveAll(p => !Object.IsAlive(p.Key));
            Application.s_loaded = name;
            Time.s_levelStart = Time.time;
            // Unity loads a built scene, but here the new level holds only what SceneBuilder
            // creates; without a builder, the old objects are gone and the level stays empty.
            if (EngineHost.SceneBuilder != null) EngineHost.SceneBuilder(name);
            else Debug.LogWarning("No scene builder for level '" + name + "'");
        }
    }
}
