// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public record struct Color(float r, float g, float b, float a)
{
    public Color(float r, float g, float b) : this(r, g, b, 1)
    {
    }

    public static Color white => new Color(1, 1, 1);

    public static Color red => new Color(1, 0, 0);

    public static Color green => new Color(0, 1, 0);

    public static Color yellow => new Color(1, 0.92f, 0.016f);

    public static Color gray => new Color(0.5f, 0.5f, 0.5f);
}
