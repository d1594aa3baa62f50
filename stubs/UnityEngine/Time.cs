// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public static class Time
{
    public static float deltaTime => 1 / 60f;

    public static int frameCount { get; internal set; }
}
