// Stand-in for Unity's UnityEngine.Object and ScriptableObject: identity, "fake null" after Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return m_id; }
        internal virtual bool Alive { get { return !m_destroyed; } }
        internal static bool IsAlive(Object o) { return (object)o != null && o.Alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !Alive; }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return Alive ? name + " (" + GetType().FullName + ")" : "null"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub marks the root of any object's hierarchy, unlike Unity, which applies this
            // only to root objects and logs a warning for a child.
            if (go != null) go.transform.root.gameObject.m_keep = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindObjectsOfType(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (GameObject g in Engine.Objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (Component c in g.m_comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        static Object Clone(Object original, Vector3? pos, Quaternion rot = default(Quaternion))
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = (Object)NewOf(original.GetType());
                CopyFields(original, o, map, 0);
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<Component>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = pos ?? src.transform.position;
            if (pos.HasValue) root.transform.localRotation = rot;
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map, 0);
            if (src.activeSelf) root.SetActive(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var g = new GameObject(src.name);
            g.m_active = parent != null && src.m_active;
            g.tag = src.tag; g.layer = src.layer;
            Transform st = src.transform, gt = g.transform;
            map[src] = g; map[st] = gt;
            gt.m_parent = parent; parent?.m_children.Add(gt);
            gt.m_localPosition = st.m_localPosition; gt.m_localScale = st.m_localScale; gt.m_localRotation = st.m_localRotation;
            foreach (Component c in src.m_comps)
            {
                if (c is Transform) continue;
                var n = (Component)NewOf(c.GetType());
                n.m_go = g; g.m_comps.Add(n);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n; pairs.Add(c); pairs.Add(n);
            }
            foreach (Transform ch in st.m_children.ToArray()) CloneTree(ch.gameObject, gt, map, pairs);
            return g;
        }

        internal static object NewOf(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly object Keep = new object();

        // Serialized-style copy: values, strings, collections and [Serializable] classes are copied,
        // references into the cloned hierarchy are remapped, other references keep the new object's own value.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied too unless they are marked NonSerialized, unlike
                    // Unity's Instantiate, which copies only public fields and fields marked
                    // SerializeField.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = CopyValue(f.GetValue(from), map, depth);
                    if (v != Keep) f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Delegate || depth > 7) return Keep;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Unkeep(CopyValue(a.GetValue(i), map, depth + 1), a.GetValue(i)), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Unkeep(CopyValue(e, map, depth + 1), e));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                object n = s_memberwise.Invoke(v, null);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Keep;
        }
        static object Unkeep(object v, object orig) { return v == Keep ? orig : v; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object, unlike Unity's CreateInstance, which also calls
        /// Awake and OnEnable on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)NewOf(type); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)NewOf(typeof(T)); }
    }
}
