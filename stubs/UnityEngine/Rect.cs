// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public record struct Rect(float x, float y, float width, float height)
{
    public Vector2 position => new Vector2(x, y);

    public float xMin => x;

    public float yMin => y;

    public float xMax => x + width;

    public float yMax => y + height;

    public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;

    public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
}
