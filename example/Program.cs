using System;
using System.Linq;
using UnityEngine;

// The host's start: builds the scenes the scripts expect, reads one command a line from standard
// input, runs a frame for it and prints the screen as text.
public static class Program
{
    private static int s_printedLog;

    public static void Main()
    {
        Scenes.Start();
        Print();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "click":
                    Host.Click(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "key":
                    Host.Key(words[1].ToLowerInvariant());
                    break;
                case "level":
                    Application.LoadLevel(words[1]);
                    Host.Frame();
                    break;
                case "wait":
                    Host.Frame();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("Commands: click X Y | key K | level NAME | wait | quit");
                    continue;
            }
            // One more frame shows the screen as it stands after the command, e.g. in a level just loaded.
            Host.Frame();
            Print();
        }
    }

    private static void Print()
    {
        Console.WriteLine("--- " + Application.loadedLevelName + " ---");
        foreach (var sprite in Scenes.FrontSprites())
        {
            Console.WriteLine(sprite);
        }
        foreach (var control in Host.Drawn.Where(c => c.Kind != "Style"))
        {
            Rect r = control.Rect;
            string text = (control.Text ?? string.Empty).Replace("\n", "\\n");
            Console.WriteLine(string.Format("{0} \"{1}\" ({2},{3},{4},{5}){6}", control.Kind, text, r.x, r.y, r.width, r.height, control.Enabled ? string.Empty : " disabled"));
        }
        for (; s_printedLog < Host.Log.Count; s_printedLog++)
        {
            Console.WriteLine("log: " + Host.Log[s_printedLog]);
        }
    }
}
