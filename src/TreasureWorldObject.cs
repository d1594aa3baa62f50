/// <summary>
/// A WorldObject subtype with an empty body.
/// </summary>
public class TreasureWorldObject : WorldObject
{
}
