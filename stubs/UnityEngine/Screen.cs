// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public static class Screen
{
    public static int width => 320;

    public static int height => 240;
}
