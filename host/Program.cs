using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// The console start: runs the game in real time and one typed command a line until quit or the end of input.
/// </summary>
public static class Program
{
    public static int Main()
    {
        var saveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        if (!string.IsNullOrEmpty(saveDir)) Application.persistentDataPath = saveDir;
        Host.RealTime = true;
        Host.Boot();

        // Standard input is read on its own thread, so the game keeps running while it waits.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!lines.IsCompleted)
        {
            if (!lines.TryTake(out var line))
            {
                Host.Wait(Host.Step);
                continue;
            }
            var output = Host.Run(line);
            if (output != "") Console.WriteLine(output);
            if (line.Trim() == "quit") return 0;
        }
        // The end of input quits as `quit` does, so the autosave runs.
        Console.WriteLine(Host.Run("quit"));
        return 0;
    }
}
