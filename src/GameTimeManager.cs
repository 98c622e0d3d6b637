/*
 * Tracks play timing as UTC tick values stored through GameSaveManager. On Start it loads the
 * first-play, last-start and last-quit times and counts play days, and on quit it stores the quit
 * time; static helpers read the first-play date or schedule and reset the next stamina time.
 */
using UnityEngine;
using System;

public class GameTimeManager : MonoBehaviour
{
    readonly static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public DateTime dt_FristPlayTime;
    public DateTime dt_lastStartTime;
    public DateTime dt_lastQuitTime;

    public int playDay;

    /// <summary>
    /// Five minutes in seconds, 300, the unit SetNextAddStaminaTime takes.
    /// </summary>
    public static int STAMINA_ADD_INTERVAL = 5 * 60;

    // Use this for initialization
    void Start()
    {
        dt_FristPlayTime = new DateTime(GetFirstPlayTimeTicks());
        dt_lastStartTime = new DateTime(GetLastStartTimeTicks());
        // A stored quit value of 0 gives tick 0, the year 1.
        dt_lastQuitTime = new DateTime(GetLastQuitTimeTicks());
        playDay = CountPlayDay();
    }

    void OnApplicationQuit()
    {
        GameSaveManager.LastQuitTimeTicks = DateTime.UtcNow.Ticks;
    }

    int CountPlayDay()
    {
        int playday = GameSaveManager.NumOfPlayDay;
        // Adds a day when the current UTC day of month differs from the last start's, e.g. last
        // start on the 5th and now the 6th turns 3 into 4; saving now as the last play time makes
        // the next start compare against this one.
        if (DateTime.UtcNow.Ticks > dt_lastStartTime.Ticks)
        {
            if (DateTime.UtcNow.Day != dt_lastStartTime.Day)
            {
                playday++;
            }
        }
        GameSaveManager.NumOfPlayDay = playday;
        GameSaveManager.LastPlayTimeTicks = DateTime.UtcNow.Ticks;
        return playday;
    }

    static public int GetDaysFromStartDate()
    {
        TimeSpan ts = DateTime.UtcNow.ToLocalTime() - new DateTime(GetFirstPlayTimeTicks()).ToLocalTime();

        // Whole days only, so 1 day 23 hours gives 1.
        return ts.Days;
    }

    #region Device ticks
    static public long GetFirstPlayTimeTicks()
    {
        long value = GameSaveManager.FirstPlayTimeTicks;
        // 0 means never set: the first call stores now, and later calls return that stored value.
        if (value == 0)
        {
            value = DateTime.UtcNow.Ticks;
            GameSaveManager.FirstPlayTimeTicks = value;
        }
        return value;
    }

    static public long GetLastStartTimeTicks()
    {
        long value = GameSaveManager.LastPlayTimeTicks;
        if (value == 0)
        {
            value = DateTime.UtcNow.Ticks;
            GameSaveManager.LastPlayTimeTicks = value;
        }
        return value;
    }

    static public long GetLastQuitTimeTicks()
    {
        return GameSaveManager.LastQuitTimeTicks;
    }

    static public long GetNextAddStaminaTimeTicks()
    {
        return GameSaveManager.NextAddStaminaTimeTicks;
    }

    static public long SetNextAddStaminaTime(int s)
    {
        // With s = 300, the stored and returned ticks are five minutes past now in UTC.
        DateTime dt = DateTime.UtcNow.AddSeconds(s);
        GameSaveManager.NextAddStaminaTimeTicks = dt.Ticks;
        return dt.Ticks;
    }

    static public void ResetAddStaminaTime()
    {
        GameSaveManager.NextAddStaminaTimeTicks = 0;
    }
    #endregion
}
