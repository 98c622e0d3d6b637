using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Reads the Graph and dialog answers FBManager receives (MiniJSON objects, lists, numbers and
/// strings) and builds the Graph paths it asks for.
/// </summary>
public static class FBUtil
{
	public class AppRequestResult
	{
		public bool cancelled;
		public string request;
		public string[] to;
	}

	static Dictionary<string, object> AsDict(object obj)
	{
		return obj as Dictionary<string, object>;
	}

	/// <summary>
	/// The player's own posted score, or 0 when none has been posted.
	/// </summary>
	public static int DeserializePlayerScore(string json)
	{
		List<object> scores = DeserializeScores(json);
		if (scores.Count == 0)
			return 0;
		Dictionary<string, object> entry = AsDict(scores[0]);
		return entry != null && entry.ContainsKey("score") ? Convert.ToInt32(entry["score"]) : 0;
	}

	/// <summary>
	/// The "data" list of a scores answer: entries with "score" and "user" {"id", "name"}.
	/// </summary>
	public static List<object> DeserializeScores(string json)
	{
		Dictionary<string, object> result = AsDict(Json.Deserialize(json));
		object data;
		if (result != null && result.TryGetValue("data", out data) && data is List<object>)
			return (List<object>)data;
		return new List<object>();
	}

	public static string DeserializePictureURLString(string json)
	{
		Dictionary<string, object> result = AsDict(Json.Deserialize(json));
		Dictionary<string, object> data = result != null && result.ContainsKey("data") ? AsDict(result["data"]) : null;
		return data != null && data.ContainsKey("url") ? data["url"] as string : null;
	}

	public static string GetPictureURL(string userId, int width, int height)
	{
		return "/" + userId + "/picture?width=" + width + "&height=" + height + "&redirect=false";
	}

	/// <summary>
	/// An answer that is not an object counts as cancelled.
	/// </summary>
	public static AppRequestResult DeserializeAppRequestResult(string json)
	{
		AppRequestResult ret = new AppRequestResult();
		Dictionary<string, object> result = AsDict(Json.Deserialize(json));
		if (result == null)
		{
			ret.cancelled = true;
			return ret;
		}
		ret.cancelled = result.ContainsKey("cancelled") && Convert.ToBoolean(result["cancelled"]);
		ret.request = result.ContainsKey("request") ? Convert.ToString(result["request"]) : null;
		List<string> to = new List<string>();
		List<object> toList = result.ContainsKey("to") ? result["to"] as List<object> : null;
		if (toList != null)
		{
			foreach (object id in toList)
				to.Add(Convert.ToString(id));
		}
		ret.to = to.ToArray();
		return ret;
	}

	/// <summary>
	/// The recipients in to that are not in existing (which is null before any invite was saved).
	/// </summary>
	public static string[] FindNewRequestFriends(string[] existing, string[] to)
	{
		List<string> newFriends = new List<string>();
		if (to == null)
			return newFriends.ToArray();
		foreach (string id in to)
		{
			if ((existing == null || Array.IndexOf(existing, id) < 0) && !newFriends.Contains(id))
				newFriends.Add(id);
		}
		return newFriends.ToArray();
	}
}
