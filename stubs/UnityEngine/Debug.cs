// A stand-in for the game engine, not the real thing.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Host.Print(message?.ToString());

    public static void LogWarning(object message) => Host.Print(message?.ToString());

    public static void LogError(object message) => Host.Print(message?.ToString());

    public static void LogException(Exception exception) => Host.Print(exception.ToString());
}
