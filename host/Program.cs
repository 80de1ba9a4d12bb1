// The example: starts the game on the scene and reads commands until quit (see README).
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
        int i = Array.IndexOf(args, "--data");
        if (i >= 0 && i + 1 < args.Length) dir = Path.GetFullPath(args[i + 1]);
        Runner.Start(dir);
        string line;
        while ((line = Console.ReadLine()) != null && Runner.Run(line)) { }
    }
}
