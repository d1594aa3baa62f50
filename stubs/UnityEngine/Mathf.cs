// A stand-in for the game engine, not the real thing.
using System;

namespace UnityEngine;

public static class Mathf
{
    public static int Max(int a, int b) => Math.Max(a, b);

    /// <summary>
    /// NaN in either argument gives NaN, unlike Unity's comparison-based Max.
    /// </summary>
    public static float Max(float a, float b) => Math.Max(a, b);

    public static int Min(int a, int b) => Math.Min(a, b);

    public static float Min(float a, float b) => Math.Min(a, b);

    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

    public static int FloorToInt(float f) => (int)Math.Floor(f);

    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}
