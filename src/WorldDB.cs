/// <summary>
/// Integer values keyed by name in the current world. GetValue gives 0 for a missing key or when
/// there is no world, SetValue writes a value, and AdjustValue adds to it. Example: adjusting an
/// unset key by 3 stores 3.
/// </summary>
public static class WorldDB
{
    public static int GetValue(string key)
    {
        int value;
        return Game.World != null && Game.World.Values.TryGetValue(key, out value) ? value : 0;
    }

    public static void SetValue(string key, int value)
    {
        Game.World.Values[key] = value;
    }

    public static void AdjustValue(string key, int amount)
    {
        SetValue(key, GetValue(key) + amount);
    }
}
