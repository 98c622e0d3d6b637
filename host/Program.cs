// The start: `dotnet run --project host [scene]`, then one command per line on standard input
// (click/press/release <name> [index], key escape, wait <s>, show, get <save tag>, pause, resume, quit).
// A scene argument (e.g. Menu) starts there after one frame of Logo, for trying a scene directly; the first
// command is read after the scene's first frame.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Session s = new Session();
        s.Start(args.Length > 0 ? args[0] : "Logo");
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
