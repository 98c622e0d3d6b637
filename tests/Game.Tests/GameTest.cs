// Base of the job tests: each test gets its own save folder and a fresh host session.
using System;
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
    }

    /// <summary>Starts at scene (Logo by default) and runs the commands in order.</summary>
    protected string Play(string scene, params string[] commands)
    {
        s.Start(scene);
        return Run(commands);
    }

    protected string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output += s.Run(c);
        return output;
    }

    public void Dispose()
    {
        s.Quit();
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
