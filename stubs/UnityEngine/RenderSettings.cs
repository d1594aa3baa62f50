// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public static class RenderSettings
{
    public static bool fog;
    public static Color ambientLight;
}
