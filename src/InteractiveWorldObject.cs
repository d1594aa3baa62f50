/// <summary>
/// A WorldObject subtype that adds no members of its own.
/// </summary>
public class InteractiveWorldObject : WorldObject
{
}
