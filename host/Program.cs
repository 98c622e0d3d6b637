// The start: `dotnet run --project host`, then one command per line on standard input
// (click/press/release <name> [index], key escape, wait <s>, show, get/set <save tag>, pause, resume, quit).
using System;

public static class Program
{
    public static int Main()
    {
        Session s = new Session();
        s.Start();
        string line;
        while (!s.Ended && (line = Console.ReadLine()) != null)
        {
            try { s.Run(line); }
            catch (Exception e) { s.Log("error: " + e); }
        }
        s.Quit();
        return 0;
    }
}
