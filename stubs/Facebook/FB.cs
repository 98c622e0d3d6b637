// Stands in for the social SDK (static FB class, FBResult, Facebook.HttpMethod, Facebook.FacebookDelegate)
// with a local sign-in and a local Graph. Login signs in the user named by env GAME_FB_USER (default
// "player"; the id is derived from the name) and grants the asked scope. The Graph paths the game calls
// are answered from <persistentDataPath>/fb_local.json, read on every call:
//   {"session":{"id":"..","name":"..","permissions":[..]},"data":[{"score":N,"user":{"id":"..","name":".."}}]}
// (no "session" = logged out; "data" holds every local user's posted score). Posting a score needs
// publish_actions, as on the real service. The AppRequest dialog sends the request to the other users in
// "data" (closed when there is none); the Feed dialog logs its text and answers as a user who closed it.
// With GAME_OFFLINE=1 login and Graph calls fail. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
    public enum HttpMethod { GET, POST }
    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }
    internal FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
    static string Dir { get { return UnityEngine.Application.persistentDataPath; } }
    static string FilePath { get { return Path.Combine(Dir, "fb_local.json"); } }
    static bool Offline { get { return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"; } }

    static Dictionary<string, object> Load()
    {
        Dictionary<string, object> s = File.Exists(FilePath) ? Json.Deserialize(File.ReadAllText(FilePath)) as Dictionary<string, object> : null;
        if (s == null) s = new Dictionary<string, object>();
        if (!(s.ContainsKey("data") && s["data"] is List<object>)) s["data"] = new List<object>();
        return s;
    }

    static void Save(Dictionary<string, object> s)
    {
        Directory.CreateDirectory(Dir);
        File.WriteAllText(FilePath, Json.Serialize(s));
    }

    static Dictionary<string, object> Session(Dictionary<string, object> s)
    {
        object o;
        s.TryGetValue("session", out o);
        return o as Dictionary<string, object>;
    }

    static FBResult Ok(object body) { return new FBResult(body as string ?? Json.Serialize(body), null); }

    static FBResult Fail(string msg)
    {
        Log("error: " + msg);
        return new FBResult(Json.Serialize(Obj("error", Obj("message", msg))), msg);
    }

    static Dictionary<string, object> Obj(params object[] kv)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
        return d;
    }

    static void Log(string msg) { UnityEngine.Debug.Log("[FB] " + msg); }

    static string IdOf(string name)
    {
        ulong h = 14695981039346656037UL;
        foreach (char c in name) { h ^= c; h *= 1099511628211UL; }
        return (100000000000000UL + h % 900000000000000UL).ToString();
    }

    public static bool IsLoggedIn { get { return Session(Load()) != null; } }

    public static string UserId
    {
        get { Dictionary<string, object> s = Session(Load()); return s == null ? "" : (string)s["id"]; }
    }

    /// <summary>
    /// Only onInitComplete is used here; onHideUnity and authResponse are ignored, while the real
    /// SDK calls onHideUnity when its own interface covers the game.
    /// </summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
    {
        Log("Init");
        if (onInitComplete != null) onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback = null)
    {
        Log("Login " + scope);
        FBResult r;
        if (Offline) r = Fail("network unreachable");
        else
        {
            Dictionary<string, object> s = Load();
            Dictionary<string, object> session = Session(s);
            if (session == null || !(session["permissions"] is List<object>))
            {
                string name = Environment.GetEnvironmentVariable("GAME_FB_USER");
                if (string.IsNullOrEmpty(name)) name = "player";
                session = Obj("id", IdOf(name), "name", name, "permissions", new List<object>());
            }
            List<object> perms = (List<object>)session["permissions"];
            foreach (string p in (scope ?? "").Split(','))
                if (p.Trim() != "" && !perms.Contains(p.Trim())) perms.Add(p.Trim());
            s["session"] = session;
            Save(s);
            r = Ok(Obj("is_logged_in", true, "user_id", session["id"], "access_token", "local"));
        }
        if (callback != null) callback(r);
    }

    public static void Logout()
    {
        Log("Logout");
        Dictionary<string, object> s = Load();
        if (s.Remove("session")) Save(s);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        Log("API " + method + " " + query);
        FBResult r = Graph(query, method, formData);
        if (callback != null) callback(r);
    }

    static FBResult Graph(string query, HttpMethod method, Dictionary<string, string> form)
    {
        if (Offline) return Fail("network unreachable");
        Dictionary<string, object> s = Load();
        Dictionary<string, object> session = Session(s);
        if (session == null) return Fail("An active access token must be used to query information about the current user.");
        string id = (string)session["id"];
        List<object> perms = (List<object>)session["permissions"];
        List<object> scores = (List<object>)s["data"];
        // Query parameters are dropped, so a picture path always answers with JSON data; the real
        // Graph does that only for redirect=false and otherwise sends the image.
        string path = query.Split('?')[0].Trim('/');

        if (path == "me/permissions")
        {
            List<object> list = new List<object>();
            foreach (object p in perms) list.Add(Obj("permission", p, "status", "granted"));
            return Ok(Obj("data", list));
        }
        if (path == "me/scores" && method == HttpMethod.GET)
            return Ok(Obj("data", scores.FindAll(e => UserOf(e) == id)));
        if (path == "me/scores")
        {
            if (!perms.Contains("publish_actions")) return Fail("(#200) Requires extended permission: publish_actions");
            string v;
            long score;
            if (form == null || !form.TryGetValue("score", out v) || !long.TryParse(v, out score))
                return Fail("(#100) score is required");
            scores.RemoveAll(e => UserOf(e) == id);
            scores.Add(Obj("score", score, "user", Obj("id", id, "name", session["name"])));
            Save(s);
            return Ok("true");
        }
        if (path == "app/scores")
        {
            scores.Sort((a, b) => ScoreOf(b).CompareTo(ScoreOf(a)));
            return Ok(Obj("data", scores));
        }
        if (path.EndsWith("/picture"))
        {
            string uid = path.Substring(0, path.Length - "/picture".Length);
            string file = Path.GetFullPath(Path.Combine(Dir, "fb_pictures", (uid == "me" ? id : uid) + ".png"));
            return Ok(Obj("data", Obj("url", new Uri(file).AbsoluteUri, "is_silhouette", !File.Exists(file))));
        }
        return Fail("(#803) Unknown path " + path);
    }

    static string UserOf(object entry)
    {
        Dictionary<string, object> e = entry as Dictionary<string, object>;
        object u;
        return e != null && e.TryGetValue("user", out u) && u is Dictionary<string, object> ? ((Dictionary<string, object>)u)["id"] as string : null;
    }

    static long ScoreOf(object entry)
    {
        object v;
        return ((Dictionary<string, object>)entry).TryGetValue("score", out v) ? Convert.ToInt64(v) : 0;
    }

    /// <summary>
    /// message, to, filters, excludeIds, maxRecipients and data are ignored in this stub, so
    /// recipients are never chosen or limited, unlike the real dialog, where the user picks friends
    /// within those limits.
    /// </summary>
    public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback)
    {
        string me = UserId;
        List<object> ids = new List<object>();
        foreach (object e in (List<object>)Load()["data"])
        {
            string uid = UserOf(e);
            if (uid != null && uid != me && !ids.Contains(uid)) ids.Add(uid);
        }
        FBResult r;
        if (ids.Count == 0)
        {
            Log("AppRequest dialog \"" + title + "\": closed by the user");
            r = Ok(Obj("cancelled", true));
        }
        else
        {
            Log("AppRequest dialog \"" + title + "\": sent to " + string.Join(", ", ids));
            r = Ok(Obj("request", IdOf(title + DateTime.UtcNow.Ticks), "to", ids));
        }
        if (callback != null) callback(r);
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Log("Feed dialog \"" + linkName + "\": " + linkCaption + " | " + linkDescription + ": closed by the user");
        if (callback != null) callback(Ok(Obj("cancelled", true)));
    }

    /// <summary>
    /// Nothing is recorded here, while the real call reports the app install to the service.
    /// </summary>
    public static void PublishInstall(FacebookDelegate callback)
    {
        Log("PublishInstall");
        if (callback != null) callback(Ok("true"));
    }
}
