public static class MyRandom
{
    // Inclusive of both ends, in either order.
    public static int Range(int min, int max)
    {
        long low = System.Math.Min(min, max);
        long high = System.Math.Max(min, max);
        return (int)System.Random.Shared.NextInt64(low, high + 1);
    }
}
