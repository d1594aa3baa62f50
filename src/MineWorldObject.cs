/// <summary>
/// A WorldObject subtype with no members of its own.
/// </summary>
public class MineWorldObject : WorldObject
{
}
