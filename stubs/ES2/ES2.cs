// Stand-in for Easy Save 2 (ES2): a typed file store under Application.persistentDataPath. A path is
// "<file>?tag=<tag>"; each file holds a JSON object of tag -> value, read from disk on every call.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    public static void Save<T>(T value, string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        Dictionary<string, JsonElement> data = Read(file);
        data[tag] = JsonSerializer.SerializeToElement(value, value == null ? typeof(T) : value.GetType(), options);
        string full = FullPath(file);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        string tmp = full + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(data, options));
        File.Move(tmp, full, true);
    }

    /// The value saved under the tag; throws when there is none (callers check Exists first).
    public static T Load<T>(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        JsonElement e;
        if (!Read(file).TryGetValue(tag, out e))
            throw new KeyNotFoundException("ES2: no data with tag '" + tag + "' in " + file);
        return e.Deserialize<T>(options);
    }

    public static bool Exists(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        if (!File.Exists(FullPath(file))) return false;
        return tag.Length == 0 || Read(file).ContainsKey(tag);
    }

    static void Split(string path, out string file, out string tag)
    {
        int q = path.IndexOf("?tag=");
        file = q < 0 ? path : path.Substring(0, q);
        tag = q < 0 ? "" : path.Substring(q + 5);
    }

    static string FullPath(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    static Dictionary<string, JsonElement> Read(string file)
    {
        string full = FullPath(file);
        if (!File.Exists(full)) return new Dictionary<string, JsonElement>();
        return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(full), options)
            ?? new Dictionary<string, JsonElement>();
    }
}
