// The start program: a console stand-in for the Unity player. It opens the menu scene, runs frames in real
// time and reads the player's commands from standard input, typed or piped; end of input ends the run.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("Commands: " + Player.Commands);
        Player.Start();
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Engine.quit)
        {
            Engine.Run(0);
            string line;
            if (lines.TryTake(out line))
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Player.Execute(line);
            }
            else if (lines.IsCompleted) break;
        }
    }
}
