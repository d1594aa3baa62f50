/// <summary>
/// A WorldObject subtype that adds nothing.
/// </summary>
public class ThievesGuildWorldObject : WorldObject
{
}
