/// <summary>
/// A WorldObject subtype with nothing added.
/// </summary>
public class MonsterWorldObject : WorldObject
{
}
