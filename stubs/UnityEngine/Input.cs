// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public static class Input
{
    public static Vector3 mousePosition { get; internal set; }
}
