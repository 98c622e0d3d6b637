// Stands in for the social SDK's bundled MiniJSON (Facebook.MiniJSON.Json), handing on to System.Text.Json.
// Deserialize gives Dictionary<string,object>, List<object>, long (whole numbers), double, string, bool
// or null, and null for text that is not JSON; Serialize writes such values back.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
            catch (JsonException) { return null; }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) l.Add(Convert(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
