/// <summary>
/// A WorldObject subtype that declares nothing further.
/// </summary>
public class TownProxy : WorldObject
{
}
