/// <summary>
/// World generation settings: an id plus one of six world sizes, smallest first.
/// </summary>
public enum GameWorldSize
{
    Tiny,
    Small,
    Normal,
    Large,
    Huge,
    Enormous,
}

public class GameWorldSettings
{
    public int Id;
    public GameWorldSize WorldSize;
}
