/// <summary>
/// A WorldObject subtype declaring no members.
/// </summary>
public class QuestWorldObject : WorldObject
{
}
