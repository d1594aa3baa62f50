/// <summary>
/// The base for map objects, holding only a grid position.
/// </summary>
public class WorldObject
{
    public Point Position;
}
