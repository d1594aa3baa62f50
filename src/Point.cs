/// <summary>
/// An integer grid coordinate with value equality, so points can be compared and used as hash keys;
/// QuestManager matches quests by it.
/// </summary>
public struct Point
{
    public int X;
    public int Y;

    public Point(int x, int y)
    {
        X = x;
        Y = y;
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.X == b.X && a.Y == b.Y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public override bool Equals(object other)
    {
        return other is Point && (Point)other == this;
    }

    public override int GetHashCode()
    {
        // Example: (2, 5) hashes to 2 * 31 + 5 = 67; equal points always give the same hash.
        return X * 31 + Y;
    }
}
