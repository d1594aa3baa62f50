/// <summary>
/// A WorldObject type with no members of its own.
/// </summary>
public class ForgeWorldObject : WorldObject
{
}
