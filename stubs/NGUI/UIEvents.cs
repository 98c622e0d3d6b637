// Stand-in for NGUI's input side: UICamera (which here receives the host's taps and sends OnPress /
// OnClick messages to the tapped object, as NGUI's event camera does), UIEventListener,
// UIEventTrigger and EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    /// The event camera: the most recently enabled live one.
    public static UICamera current
    {
        get
        {
            for (int i = list.Count - 1; i >= 0; i--)
                if (list[i] != null) return list[i];
            return null;
        }
    }

    protected void OnEnable() { list.Add(this); }
    protected void OnDisable() { list.Remove(this); }

    /// A touch on go: OnPress(true), OnPress(false), OnClick. Only an active object whose collider
    /// (if it has one) is enabled can be hit; returns whether it was.
    public static bool Tap(GameObject go)
    {
        if (!CanHit(go)) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }

    /// A press (true) or release (false) on go, without a click.
    public static bool Press(GameObject go, bool pressed)
    {
        if (pressed && !CanHit(go)) return false;
        Notify(go, "OnPress", pressed);
        return true;
    }

    static bool CanHit(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        return c == null || c.enabled;
    }

    static void Notify(GameObject go, string funcName, object arg)
    {
        if (go != null) go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }

    protected void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    protected void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    /// Adds the callback unless an equal one (same target and method) is already in the list.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
            if (d.mCallback == callback) return d;
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Contains(ev)) list.Add(ev);
        return ev;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].mCallback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        return list.Remove(ev);
    }

    /// Runs every delegate in the list; one removed by an earlier callback in the same pass is skipped.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (list.Contains(d)) d.Execute();
    }
}
