// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => new Vector2(0, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public override string ToString() => $"({x:F1}, {y:F1})";
}
