// A stand-in for the game engine, not the real thing.
using System.IO;

namespace UnityEngine;

public static class Application
{
    internal static string s_pendingLevel;

    public static string loadedLevelName { get; internal set; } = "";

    public static int loadedLevel { get; internal set; }

    public static string dataPath => Directory.GetCurrentDirectory() + "/Data";

    public static void LoadLevel(string name) => s_pendingLevel = name;

    public static void Quit() => Host.QuitRequested = true;

    /// <summary>
    /// Prints the URL instead of opening it in a browser, as Unity would.
    /// </summary>
    public static void OpenURL(string url) => Host.Print("OpenURL: " + url);
}
