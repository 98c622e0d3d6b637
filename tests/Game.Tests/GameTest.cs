// Base of the job tests: each test gets its own save folder and a fresh host session.
using System;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly Session s = new Session();
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        Environment.SetEnvironmentVariable("GAME_FB_USER", null);
        Soomla.StoreInventory.SetPaidForTests(false);
        UnityEngine.Random.seed = 1; // runs meet random power-ups: each test plays the same run
    }

    /// <summary>Starts at scene (Logo by default) and runs the commands in order.</summary>
    protected string Play(string scene, params string[] commands)
    {
        return s.Start(scene) + Run(commands);
    }

    protected string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            string[] w = c.Split(' ');
            if (w[0] == "set") SetSave(w[1], w.Length > 2 ? w[2] : "");
            else output += s.Run(c);
        }
        return output;
    }

    /// <summary>Writes a save tag as an edited save file would (`set <tag> <value>` among the commands): true/false, an integer, a number, "now+/-seconds" (UTC ticks) or text.</summary>
    static void SetSave(string tag, string text)
    {
        bool b;
        long l;
        double d;
        object v;
        if (bool.TryParse(text, out b)) v = b;
        else if (text.StartsWith("now")) v = DateTime.UtcNow.AddSeconds(text.Length > 3 ? double.Parse(text.Substring(3), CultureInfo.InvariantCulture) : 0).Ticks;
        else if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) v = l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
        else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) v = (float)d;
        else v = text;
        GameSaveManager.Save(v, tag);
    }

    public void Dispose()
    {
        s.Quit();
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
