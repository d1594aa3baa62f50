/// <summary>
/// A WorldObject subtype with no members; World.Towns lists the objects of this type.
/// </summary>
public class Town : WorldObject
{
}
