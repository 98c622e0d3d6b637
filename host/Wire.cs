// The scene file's part: objects, components and serialized references made in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Wire
{
    static readonly Assembly GameAsm = typeof(GamePrepareManager).Assembly;

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return (T)Add(go, typeof(T));
    }

    /// <summary>Adds a component once; tappable NGUI pieces also get the collider NGUI's raycast needs.</summary>
    public static Component Add(GameObject go, Type t)
    {
        Component c = go.GetComponent(t);
        if (c == null) c = go.AddComponent(t);
        if ((typeof(UIButton).IsAssignableFrom(t) || t == typeof(UIEventListener) || t == typeof(UIEventTrigger)
             || t == typeof(UpsButton) || t == typeof(ConsButton)) && go.GetComponent<Collider>() == null)
            go.AddComponent<BoxCollider>();
        UIButton b = c as UIButton;
        if (b != null && b.tweenTarget == null)
        {
            if (go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>();
            b.tweenTarget = go;
        }
        return c;
    }

    /// <summary>A new child of parent named name carrying T, with its own references filled.</summary>
    public static T Child<T>(Component parent, string name, int depth = 3) where T : Component
    {
        T c = Add<T>(Obj(name, parent == null ? null : parent.transform));
        Fill(c, depth);
        return c;
    }

    public static GameObject ChildObj(Component parent, string name, bool active = true)
    {
        return Obj(name, parent.transform, active);
    }

    static IEnumerable<FieldInfo> Serialized(Type t)
    {
        for (; t != null && t.Assembly == GameAsm; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    yield return f;
    }

    public static FieldInfo Field(Type t, string name)
    {
        foreach (FieldInfo f in Serialized(t)) if (f.Name == name) return f;
        throw new ArgumentException(t.Name + " has no serialized field " + name);
    }

    public static T Get<T>(Component c, string field)
    {
        return (T)Field(c.GetType(), field).GetValue(c);
    }

    public static void Set(Component c, string field, object value)
    {
        Field(c.GetType(), field).SetValue(c, value);
    }

    /// <summary>
    /// Fills each unset serialized Component/GameObject field of c (the game's own fields) with a new child
    /// named after the field, recursively to depth. Arrays, prefab fields and names in skip are left to the caller.
    /// </summary>
    public static void Fill(Component c, int depth = 3, params string[] skip)
    {
        if (depth <= 0 || c == null) return;
        foreach (FieldInfo f in Serialized(c.GetType()))
        {
            Type ft = f.FieldType;
            if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
            UnityEngine.Object cur = f.GetValue(c) as UnityEngine.Object;
            if (cur != null || Array.IndexOf(skip, f.Name) >= 0) continue;
            string low = f.Name.ToLowerInvariant();
            if (low.Contains("prefab") || low.Contains("preab") || low.Contains("pefab")) continue;
            if (f.Name == "cachedTransform") { f.SetValue(c, c.transform); continue; }
            if (f.Name == "cachedGameObject") { f.SetValue(c, c.gameObject); continue; }
            GameObject child = Obj(f.Name, c.transform);
            if (ft == typeof(GameObject)) f.SetValue(c, child);
            else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
            else
            {
                Component comp = Add(child, ft);
                // Tweens wait for the code that starts them.
                if (comp is UITweener) ((UITweener)comp).enabled = false;
                f.SetValue(c, comp);
                if (ft.Assembly == GameAsm) Fill(comp, depth - 1);
            }
        }
    }

    /// <summary>n children of parent named prefix+i (or names[i]) carrying T, each filled.</summary>
    public static T[] Many<T>(Component parent, int n, Func<int, string> name, int depth = 3) where T : Component
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++) a[i] = Child<T>(parent, name(i), depth);
        return a;
    }

    /// <summary>An active template under the scene's inactive prefab holder, as a prefab asset is: not live, clonable.</summary>
    public static T Prefab<T>(string name, int depth = 3) where T : Component
    {
        return Child<T>(Holder().transform, name, depth);
    }

    static GameObject holder;
    public static GameObject Holder()
    {
        if (holder == null) holder = Obj("Prefabs", null, false);
        return holder;
    }
}
