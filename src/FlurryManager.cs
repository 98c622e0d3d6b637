/*
 * Writes each analytics event to the Unity log as a single line. Each public Log method passes
 * fixed key names with its arguments to LogEvent, which joins them two at a time into key=value
 * pairs. The two breakdown methods share pageStartTimes, so a page's Start must come before its
 * End for a duration to appear.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics facade. No analytics SDK is linked, so each event is written to the log with its
/// parameters. A page breakdown is a timed event from Start to End; an End without a Start is
/// logged without a duration.
/// </summary>
public static class FlurryManager
{
	/// <summary>
	/// Keyed by page name. A second Start before the End overwrites the first start time.
	/// </summary>
	static Dictionary<string, float> pageStartTimes = new Dictionary<string, float>();

	static void LogEvent(string eventName, params object[] keyValues)
	{
		string text = "Flurry event: " + eventName;
		// Items are read as pairs, and a trailing odd item is dropped. LogEvent("X", "a", 1, "b",
		// 2) logs "Flurry event: X | a=1, b=2".
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
			text += (i == 0 ? " | " : ", ") + keyValues[i] + "=" + keyValues[i + 1];
		Debug.Log(text);
	}

	public static void StartGameSessionBreakdown(string page)
	{
		// realtimeSinceStartup keeps counting while timeScale is 0, so paused time is included.
		pageStartTimes[page] = Time.realtimeSinceStartup;
		LogEvent(page + " start");
	}

	public static void EndGameSessionBreakdown(string page)
	{
		float start;
		if (pageStartTimes.TryGetValue(page, out start))
		{
			// The entry is removed, so a repeated End logs no duration.
			pageStartTimes.Remove(page);
			// 12.34 elapsed seconds are written as "12.3".
			LogEvent(page + " end", "seconds", (Time.realtimeSinceStartup - start).ToString("0.0"));
		}
		else
		{
			LogEvent(page + " end");
		}
	}

	public static void LogCharacterCompletion(string skin, int maxTimeLife, int runDistance)
	{
		// For example: "Flurry event: Character Completion | character=Joe, maxTimeLife=60,
		// runDistance=300".
		LogEvent("Character Completion", "character", skin, "maxTimeLife", maxTimeLife, "runDistance", runDistance);
	}

	public static void LogKataModeActivatedPerPlay(int count)
	{
		LogEvent("Kata Mode Activated Per Play", "count", count);
	}

	public static void LogConsumableUsed(string name)
	{
		LogEvent("Consumable Used", "name", name);
	}

	public static void LogPowerupUpgraded(string upgradeName, int level)
	{
		LogEvent("Powerup Upgraded", "name", upgradeName, "level", level);
	}

	public static void LogMissionSkipped(string missionType, int level, string rewardType)
	{
		LogEvent("Mission Skipped", "type", missionType, "level", level, "reward", rewardType);
	}

	public static void LogMissionCompletion(string missionType, int level, string rewardType)
	{
		LogEvent("Mission Completion", "type", missionType, "level", level, "reward", rewardType);
	}

	public static void LogCharactersPurchased(string id)
	{
		LogEvent("Characters Purchased", "id", id);
	}

	public static void LogCharactersUpgraded(string id, int level)
	{
		LogEvent("Characters Upgraded", "id", id, "level", level);
	}

	public static void LogSidekicksPurchased(string id)
	{
		LogEvent("Sidekicks Purchased", "id", id);
	}

	public static void LogSidekicksUpgraded(string id, int level)
	{
		LogEvent("Sidekicks Upgraded", "id", id, "level", level);
	}

	public static void LogDailyBonusPressed(int count)
	{
		LogEvent("Daily Bonus Pressed", "count", count);
	}

	public static void LogPlayerLevel(int rank)
	{
		LogEvent("Player Level", "rank", rank);
	}

	public static void LogRatingConfirm(int playDay)
	{
		LogEvent("Rating Confirm", "playDay", playDay);
	}

	public static void LogRatingExit()
	{
		LogEvent("Rating Exit");
	}

	public static void LogNotEnoughLife()
	{
		LogEvent("Not Enough Life");
	}

	public static void LogLifeButtonPressed()
	{
		LogEvent("Life Button Pressed");
	}

	public static void LogIAPButtonPressed(string itemId)
	{
		LogEvent("IAP Button Pressed", "item", itemId);
	}

	public static void LogLoginFB(string result)
	{
		LogEvent("Login FB", "result", result);
	}

	public static void LogFacebookLoginError(string error)
	{
		LogEvent("Facebook Login Error", "error", error);
	}

	public static void LogLogoutFB()
	{
		LogEvent("Logout FB");
	}
}
