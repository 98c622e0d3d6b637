// Stand-in for Unity's GameObject: scene list, components, activation, lookup and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal bool m_active = true, m_keep;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_go = this;
            m_comps.Add(m_transform);
            Engine.Objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored here, unlike Unity, which throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            Engine.ChangeHierarchy(this, () => m_active = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)NewOf(type);
            c.m_go = this;
            m_comps.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_comps) if (type.IsInstanceOfType(c) && c.Alive) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_comps) if (c.GetType().Name == type && c.Alive) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
        public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }
        public Component GetComponentInChildren(Type type)
        {
            List<Component> l = Collect(type, true, false);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, true, includeInactive).ToArray(); }

        List<Component> Collect(Type type, bool deep, bool inactive)
        {
            var r = new List<Component>();
            Walk(this, type, deep, inactive, r);
            return r;
        }
        static void Walk(GameObject g, Type type, bool deep, bool inactive, List<Component> r)
        {
            if (deep && !inactive && !g.activeInHierarchy) return;
            foreach (Component c in g.m_comps) if (type.IsInstanceOfType(c) && c.Alive) r.Add(c);
            if (deep) foreach (Transform ch in g.m_transform.m_children) Walk(ch.gameObject, type, true, inactive, r);
        }
        static T[] Cast<T>(List<Component> l) { return l.ConvertAll(c => (T)(object)c).ToArray(); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject g in Engine.Objects)
                    if (g.m_transform.m_parent == null && g.name == parts[0] && g.activeInHierarchy)
                    {
                        Transform t = g.m_transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject g in Engine.Objects) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        static bool Broadcast(GameObject g, string m, object v)
        {
            if (!g.activeInHierarchy) return false;
            bool any = Engine.Send(g, m, v);
            foreach (Transform ch in g.m_transform.m_children.ToArray()) any |= Broadcast(ch.gameObject, m, v);
            return any;
        }
    }
}
