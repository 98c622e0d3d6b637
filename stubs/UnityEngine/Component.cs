// Stand-in for Unity's Component, Behaviour and Transform (position model: world = parent world + local; scale/rotation kept as state only).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_started, m_live;

        internal override bool Alive { get { return m_go != null && !m_destroyed; } }
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go?.transform; } }
        public override string name { get { return m_go != null ? m_go.name : base.name; } set { if (m_go != null) m_go.name = value; else base.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_go.GetComponent(type); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_go.GetComponentsInChildren(type, includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.BroadcastMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_awoken && m_go != null && m_go.activeInHierarchy) Engine.SetLive(this, value);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition, m_localScale = Vector3.one;
        internal Quaternion m_localRotation = Quaternion.identity;

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
        }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        /// <summary>
        /// Only the world position is added here; Unity's TransformPoint also applies rotation and
        /// scale, so results differ for rotated or scaled objects.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + p; }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent || (object)p == this) return;
            Vector3 world = position;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                m_parent?.m_children.Remove(this);
                m_parent = p;
                p?.m_children.Add(this);
            });
            if (worldPositionStays) position = world;
        }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int i) { return m_children[i]; }
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.m_children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
