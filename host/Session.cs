// The host's command interpreter: runs frames at a fixed step and carries typed commands to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using GamePopup;

public class Session
{
    public const float Frame = 1f / 30f;
    /// <summary>Game time that passes after each command, so taps take effect.</summary>
    public float Settle = 0.1f;
    public bool Ended { get; private set; }

    readonly StringBuilder output = new StringBuilder();
    readonly Dictionary<int, string> seenPopups = new Dictionary<int, string>();
    PopupController popups;

    /// <summary>
    /// Clears every object and loads the first scene, Logo. With another scene, Logo runs one frame (so its
    /// kept objects start) and that scene is then loaded at once, as when a later scene is played first.
    /// The scene then runs one frame, so its Start has run before the first command, as no tap reaches a
    /// scene before its first frame. Returns what it printed.
    /// </summary>
    public string Start(string scene = "Logo")
    {
        output.Clear();
        EngineHost.Reset();
        seenPopups.Clear();
        popups = null;
        Ended = false;
        EngineHost.SceneBuilder = Load;
        EngineHost.LoadScene("Logo");
        if (scene != "Logo")
        {
            Wait(Frame);
            EngineHost.LoadScene(scene);
        }
        Wait(Frame);
        return output.ToString();
    }

    /// <summary>The loaded scene's name.</summary>
    public string Scene { get { return Application.loadedLevelName; } }

    void Load(string scene)
    {
        Log("[scene] " + scene);
        seenPopups.Clear();
        popups = null;
        Scenes.Build(scene);
    }

    public void Log(string line)
    {
        output.AppendLine(line);
        Console.Out.WriteLine(line);
    }

    /// <summary>Runs one command line and returns what it printed (scene loads and popups included).</summary>
    public string Run(string line)
    {
        output.Clear();
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#") || Ended) return "";
        string arg = w.Length > 1 ? w[1] : null;
        int idx;
        if (w.Length < 3 || !int.TryParse(w[2], out idx)) idx = -1;
        switch (w[0])
        {
            case "click": Touch(arg, idx, g => UICamera.Tap(g)); break;
            case "press": Touch(arg, idx, g => UICamera.Press(g, true)); break;
            case "release": Touch(arg, idx, g => UICamera.Press(g, false)); break;
            case "key":
                if (arg == null || arg.ToLowerInvariant() != "escape") { Log("unknown key " + arg); break; }
                EngineHost.QueueKey(KeyCode.Escape);
                break;
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            case "get": Log(arg + " = " + Get(arg)); break;
            case "pause": Broadcast("OnApplicationPause", true); break;
            case "resume": Broadcast("OnApplicationPause", false); break;
            case "quit": Quit(); return output.ToString();
            default: Log("unknown command: " + w[0]); return output.ToString();
        }
        Wait(Settle);
        return output.ToString();
    }

    void Touch(string name, int idx, Func<GameObject, bool> act)
    {
        GameObject go = Find(name, idx);
        if (go == null) { Log("no active object " + name); return; }
        Transform cover = Cover();
        if (cover != null && !Under(go, cover))
        {
            BasicPopup top = cover.GetComponent<BasicPopup>();
            Log(name + " is behind " + (top != null ? "the popup " + top.GetPopupType() : cover.name));
            return;
        }
        if (!act(go)) Log(name + " cannot be touched (collider off)");
    }

    /// <summary>
    /// The active object named name: within the cover (see Cover) if it has one, else the most recently created;
    /// with idx >= 0, the idx-th such object in creation order.
    /// </summary>
    public GameObject Find(string name, int idx = -1)
    {
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject go in EngineHost.AllObjects)
            if (go != null && go.name == name && go.activeInHierarchy) all.Add(go);
        Transform cover = Cover();
        if (cover != null)
        {
            List<GameObject> inTop = all.FindAll(g => Under(g, cover));
            if (inTop.Count > 0) all = inTop;
        }
        if (all.Count == 0) return null;
        if (idx < 0) return all[all.Count - 1];
        return idx < all.Count ? all[idx] : null;
    }

    /// <summary>What covers the screen and alone takes taps: the top popup, else the run's pause panel or the menu's tips board while shown.</summary>
    public Transform Cover()
    {
        BasicPopup top = TopPopup();
        if (top != null) return top.transform;
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            InGameUIController ui = go.GetComponent<InGameUIController>();
            if (ui != null && ui.pausePanel.activeInHierarchy) return ui.pausePanel.transform;
            if (go.GetComponent<TipsBoard>() != null) return go.transform;
        }
        return null;
    }

    static bool Under(GameObject go, Transform root)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t == root) return true;
        return false;
    }

    PopupController Popups()
    {
        if (popups == null)
            foreach (GameObject go in EngineHost.AllObjects)
            {
                PopupController pc = go == null ? null : go.GetComponent<PopupController>();
                if (pc != null) { popups = pc; break; }
            }
        return popups;
    }

    /// <summary>The popups on screen, bottom to top.</summary>
    public List<BasicPopup> OpenPopups()
    {
        List<BasicPopup> list = new List<BasicPopup>();
        PopupController pc = Popups();
        if (pc == null || pc.popupInScene == null) return list;
        foreach (int id in pc.popupInScene) list.Add(pc.popupDict[id]);
        return list;
    }

    public BasicPopup TopPopup()
    {
        List<BasicPopup> list = OpenPopups();
        return list.Count > 0 ? list[list.Count - 1] : null;
    }

    public void Wait(float seconds)
    {
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Frame));
        for (int i = 0; i < frames && !Ended; i++)
        {
            EngineHost.Step(Frame);
            WatchPopups();
            if (EngineHost.QuitRequested) Quit();
        }
    }

    public void Quit()
    {
        if (Ended) return;
        Broadcast("OnApplicationQuit", null);
        Ended = true;
        Log("[quit]");
    }

    /// <summary>Sends an application message (quit, pause) to every component that has it, as the engine does.</summary>
    public void Broadcast(string message, object arg)
    {
        foreach (GameObject go in EngineHost.AllObjects)
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    void WatchPopups()
    {
        PopupController pc = Popups();
        if (pc == null || pc.popupDict == null) return;
        foreach (KeyValuePair<int, BasicPopup> p in pc.popupDict)
        {
            if (seenPopups.ContainsKey(p.Key) || !pc.popupInScene.Contains(p.Key)) continue;
            Localize(p.Value as MessagePopup);
            string desc = p.Value.GetPopupType() + " #" + p.Key;
            seenPopups[p.Key] = desc;
            MessagePopup mp = p.Value as MessagePopup;
            Log("[popup] open " + desc + (mp != null && mp.lb_msg != null ? " \"" + mp.lb_msg.text + "\"" : ""));
        }
        foreach (int id in new List<int>(seenPopups.Keys))
            if (!pc.popupDict.ContainsKey(id))
            {
                Log("[popup] closed " + seenPopups[id]);
                seenPopups.Remove(id);
            }
    }

    /// <summary>The message popups' labels carry a localize-by-own-text component in the prefab, as the code expects.</summary>
    static void Localize(MessagePopup p)
    {
        if (p == null) return;
        List<UILabel> labels = new List<UILabel> { p.lb_title, p.lb_msg };
        ConfirmPopup c = p as ConfirmPopup;
        if (c != null) labels.Add(c.lb_ok);
        AdvMessagePopup a = p as AdvMessagePopup;
        if (a != null) labels.Add(a.lb_no);
        foreach (UILabel l in labels)
            if (l != null && !string.IsNullOrEmpty(l.text)) l.text = Localization.Get(l.text);
    }

    /// <summary>Active, enabled labels with text, as "parent/name" and the text.</summary>
    public List<KeyValuePair<string, string>> Labels()
    {
        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            UILabel l = go.GetComponent<UILabel>();
            if (l == null || !l.enabled || string.IsNullOrEmpty(l.text) || OffScreen(go.transform)) continue;
            Transform p = go.transform.parent;
            list.Add(new KeyValuePair<string, string>((p != null ? p.name + "/" : "") + go.name, l.text));
        }
        return list;
    }

    /// <summary>Names of the tappable objects on screen (within the cover if there is one).</summary>
    public List<string> Buttons()
    {
        List<string> names = new List<string>();
        Transform cover = Cover();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go == null || !go.activeInHierarchy || names.Contains(go.name) || OffScreen(go.transform)) continue;
            if (cover != null && !Under(go, cover)) continue;
            Collider c = go.GetComponent<Collider>();
            if ((c == null || c.enabled) && (go.GetComponent<UIEventListener>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIEventTrigger>() != null))
                names.Add(go.name);
        }
        return names;
    }

    /// <summary>Under a menu board that sits at its hidden position.</summary>
    static bool OffScreen(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIBoard b = t.GetComponent<UIBoard>();
            if (b != null && b.transform.localPosition == b.boardHidePos && b.boardHidePos != b.boardShowPos) return true;
        }
        return false;
    }

    /// <summary>The text of the active label named name (within the cover if there is one), or null.</summary>
    public string Label(string name, int idx = -1)
    {
        GameObject go = Find(name, idx);
        UILabel l = go == null ? null : go.GetComponent<UILabel>();
        return l == null ? null : l.text;
    }

    void Show()
    {
        Log("scene: " + Application.loadedLevelName);
        List<string> ps = new List<string>();
        foreach (BasicPopup p in OpenPopups()) ps.Add(p.GetPopupType() + " #" + p.id);
        PopupController pc = Popups();
        int queued = pc == null ? 0 : pc.NumOfPopupInQueue();
        Log("popups: " + (ps.Count == 0 ? "none" : string.Join(", ", ps)) + (queued > 0 ? " (+" + queued + " queued)" : ""));
        if (Time.timeScale != 1f) Log("time scale: " + Time.timeScale);
        foreach (KeyValuePair<string, string> l in Labels()) Log("  " + l.Key + ": " + l.Value.Replace("\n", " | "));
        Log("buttons: " + string.Join(", ", Buttons()));
    }

    /// <summary>A saved value: an Easy Save tag of the save file, else a GameSaveManager property.</summary>
    public static string Get(string name)
    {
        if (GameSaveManager.Exists(name))
            return GameSaveManager.Load<System.Text.Json.JsonElement>(name).ToString();
        PropertyInfo p = typeof(GameSaveManager).GetProperty(name, BindingFlags.Static | BindingFlags.Public);
        return p == null ? "(none)" : Convert.ToString(p.GetValue(null), CultureInfo.InvariantCulture);
    }
}
