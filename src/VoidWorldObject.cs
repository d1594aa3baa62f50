/// <summary>
/// A WorldObject subtype left without members.
/// </summary>
public class VoidWorldObject : WorldObject
{
}
