// A stand-in for the LibCore library, not the real thing.
using UnityEngine;

namespace LibCore;

public static class RectExtensions
{
    public static Rect Union(this Rect a, Rect b)
    {
        float x = Mathf.Min(a.xMin, b.xMin);
        float y = Mathf.Min(a.yMin, b.yMin);
        return new Rect(x, y, Mathf.Max(a.xMax, b.xMax) - x, Mathf.Max(a.yMax, b.yMax) - y);
    }
}
