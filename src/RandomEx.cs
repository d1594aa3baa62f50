/*
 * Returns the list element at an index drawn from MyRandom.Range(0, Count - 1).
 */
using System.Collections.Generic;

public static class RandomEx
{
    public static T FromArray<T>(IList<T> list)
    {
        return list[MyRandom.Range(0, list.Count - 1)];
    }
}
